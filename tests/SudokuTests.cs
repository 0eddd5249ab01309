/*
 * Plays the Sudoku minigame through its UI in the test host. OpenSudoku builds the hub and then a
 * scene with a Canvas, a Sound object and a GameFacade, which places the panels as clones under
 * the Canvas. The helpers find those clones by name, treat a panel as shown only when its
 * CanvasGroup is fully opaque and takes raycasts, press buttons by path, and read the expected
 * givens and solutions from the JSON level files in Resources. The tests cover menu progress,
 * level start, entries and hints, pausing, help, the tutorial, and layout on several screen sizes.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Sudoku;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SudokuTests
{
    /// <summary>The hub first (for the player level), then the Sudoku scene as the host holds it.</summary>
    static void OpenSudoku(System.Action saved = null)
    {
        // The hub opens first with the callback given here, so prefs or the screen size are set
        // before the Sudoku scene builds.
        Game.OpenHub("com.hub.lenovo", saved: saved);
        Host.Scenes["Sudoku"] = () =>
        {
            var canvas = new GameObject("Canvas", typeof(Canvas));
            new GameObject("Sound").AddComponent<Sound>();
            var facade = new GameObject("GameFacade");
            // The facade is inactive while its canvas is set, so it already has the canvas when it
            // starts.
            facade.SetActive(false);
            facade.AddComponent<GameFacade>().canvas = canvas.transform;
            facade.SetActive(true);
        };
        SceneManager.LoadScene("Sudoku");
        Host.Step();
    }

    static Transform Panel(string name) { return GameObject.Find("Canvas").transform.Find(name + "(Clone)"); }
    /// <summary>
    /// A panel can exist yet be hidden: an alpha below 1 or no raycasts both count as not shown.
    /// </summary>
    static bool Shown(string name) { var g = Panel(name)?.GetComponent<CanvasGroup>(); return g != null && g.alpha == 1 && g.blocksRaycasts; }
    static void Tap(string panel, string path) { Panel(panel).Find(path).GetComponent<Button>().Click(); }
    /// <summary>
    /// Level ids are 1-based, so id 2 is index 1 of the JSON array for that size.
    /// </summary>
    static JObject Level(string size, int id) { return (JObject)JArray.Parse(Resources.Load<TextAsset>("Sudoku/Levels_" + size).text)[id - 1]; }

    static void StartLevel(string size, int id)
    {
        // Opens the size's level choice from the menu, then presses the id-th box in LevelBox.
        Tap("MainMenu", "SudokuModeSelectionPanel/" + size + "_btn");
        Panel("Sudoku_" + size + "_LevelSelection").Find("LevelBox").GetChild(id - 1).GetComponent<Button>().Click();
        Host.Step();
    }

    static GridItem[] Cells() { return Object.FindObjectsOfType<GridItem>(); }
    static void Enter(string size, int number) { Tap("Sudoku_" + size, "CandidateNumberBox/Candidate" + number); }

    [Fact]
    public void MenuShowsProgressOpensLevelChoiceAndBackLeavesOnlyFromTheMenu()
    {
        // One saved pass of Six level 2 shows as 1/3 for Six and 0/3 for the other sizes.
        OpenSudoku(() => PlayerPrefs.SetInt("Sudoku_Six_Passed_2", 1));
        var menu = Panel("MainMenu");
        Assert.Equal(new[] { "0/3", "1/3", "0/3" }, new[] { "Four", "Six", "Nine" }
            .Select(s => menu.Find("SudokuModeSelectionPanel/" + s + "_btn/ScheduleText_" + s).GetComponent<Text>().text));

        Tap("MainMenu", "SudokuModeSelectionPanel/Nine_btn");
        Assert.True(Shown("Sudoku_Nine_LevelSelection"));
        Assert.Equal(new[] { "01", "02", "03" }, Panel("Sudoku_Nine_LevelSelection").Find("LevelBox").Cast<Transform>().Select(t => t.GetComponentInChildren<Text>().text));
        // GoBack while the level choice is open keeps the Sudoku scene.
        menu.GetComponent<MainMenuPanel>().GoBack();
        Host.Step();
        Assert.Equal("Sudoku", SceneManager.GetActiveScene().name);

        // The first Escape returns to the main menu. The second, from the menu, leaves for Home
        // after two frames and ends the Sudoku page in analytics.
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(Shown("MainMenu"));
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Host.Step();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Contains("PageEnd Sudoku", Umeng.Analytics.Calls);
    }

    [Fact]
    public void ChoosingALevelShowsItsGivenNumbersWithTheTimerRunning()
    {
        OpenSudoku();
        StartLevel("Six", 2);
        // Given numbers show as digits and the zeros in Topic as blank cells, in the order
        // FindObjectsOfType returns the cells.
        var topic = Level("Six", 2)["Topic"].Select(t => (int)t).ToArray();
        Assert.Equal(topic.Select(t => t == 0 ? "" : t.ToString()), Cells().Select(c => c.transform.Find("Number").GetComponent<Text>().text));
        Assert.Equal("关卡02", Panel("Sudoku_Six").Find("LevelIdText").GetComponent<Text>().text);
        Assert.Contains("PageBegin Sudoku_Six", Umeng.Analytics.Calls);
        // After 2.1 s the timer shows whole seconds only.
        Host.Run(2.1f);
        Assert.Equal("00:00:02", Panel("Sudoku_Six").Find("ShowTimerText").GetComponent<Text>().text);
    }

    [Theory]
    [InlineData("Four")]
    [InlineData("Six")]
    [InlineData("Nine")]
    public void SolvingALevelSavesTheTimeCountsItAndRaisesThePlayer(string size)
    {
        OpenSudoku();
        StartLevel(size, 2);
        Host.Run(3f);
        var level = Level(size, 2);
        // Fills each cell that is 0 in Topic with its Solution value; the congratulations panel
        // must stay hidden until the last one.
        var empty = Enumerable.Range(0, Cells().Length).Where(i => (int)level["Topic"][i] == 0).ToList();
        foreach (var i in empty)
        {
            Assert.False(Shown("Congratulations"));
            Cells()[i].GetComponent<Button>().Click();
            Enter(size, (int)level["Solution"][i]);
        }
        Assert.True(Shown("Congratulations"));
        // The three seconds of play are shown and stored as the best time for level 2, and the
        // player level becomes 2.
        Assert.Equal("00:00:03", Panel("Congratulations").Find("TimeText").GetComponent<Text>().text);
        Assert.Equal(3, PlayerPrefs.GetInt("Sudoku_" + size + "_BestTime_2"));
        Assert.Equal(2, PlayerPrefs.GetInt("playerlevel"));

        Tap("Congratulations", "GoBack_btn");
        Assert.True(Shown("Sudoku_" + size + "_LevelSelection"));
        Panel("Sudoku_" + size + "_LevelSelection").GetComponent<LevelSelectionPanel>().GoBack();
        Assert.Equal("1/3", Panel("MainMenu").Find("SudokuModeSelectionPanel/" + size + "_btn/ScheduleText_" + size).GetComponent<Text>().text);
    }

    [Fact]
    public void CandidatesToggleAndRelatedCellsAndDuplicatesAreMarked()
    {
        OpenSudoku();
        StartLevel("Four", 2);
        var cells = Cells();
        cells[4].GetComponent<Button>().Click();
        Enter("Four", 1);
        Assert.Equal("4", cells[4].transform.Find("Number").GetComponent<Text>().text);

        cells[1].GetComponent<Button>().Click();
        Assert.True(cells[1].transform.Find("Selected").GetComponent<Image>().enabled);
        // Entering numbers on an empty cell toggles candidates: 1 and 3 show as "1 3", and
        // entering 3 again clears it and its Selected mark.
        Enter("Four", 1);
        Enter("Four", 3);
        Assert.Equal("1 3", cells[1].transform.Find("Number").GetComponent<Text>().text);
        Assert.True(Panel("Sudoku_Four").Find("CandidateNumberBox/Candidate3/Selected").GetComponent<Image>().enabled);
        Enter("Four", 3);
        Assert.False(Panel("Sudoku_Four").Find("CandidateNumberBox/Candidate3/Selected").GetComponent<Image>().enabled);

        cells[0].GetComponent<Button>().Click();
        Enter("Four", 1);
        cells[1].GetComponent<Button>().Click();
        // With cells[1] (row 0, column 1) selected on the 4 by 4 grid, the marked cells are its
        // row (0, 2, 3), its column (5, 9, 13) and its box (0, 4, 5), excluding itself.
        var related = new[] { 0, 2, 3, 4, 5, 9, 13 };
        Assert.Equal(Enumerable.Range(0, 16).Select(i => related.Contains(i)), cells.Select(c => c.transform.Find("Identification").GetComponent<Image>().enabled));
        // The test expects cells[0], just given 1, to be marked in red, and cells[2] not.
        Assert.Equal(Color.red, cells[0].transform.Find("Identification").GetComponent<Image>().color);
        Assert.NotEqual(Color.red, cells[2].transform.Find("Identification").GetComponent<Image>().color);
    }

    [Fact]
    public void HintFillsOneCellOncePerLevel()
    {
        OpenSudoku();
        StartLevel("Four", 2);
        int empty = Cells().Count(c => c.IsNullGrid);
        Tap("Sudoku_Four", "Prompt_btn");
        // The second press does nothing: only one cell is filled, and the button is marked Used.
        Tap("Sudoku_Four", "Prompt_btn");
        Assert.Equal(empty - 1, Cells().Count(c => c.IsNullGrid));
        Assert.True(Panel("Sudoku_Four").Find("Prompt_btn/Used").GetComponent<Image>().enabled);

        Tap("Sudoku_Four", "Pause_btn");
        Host.Step();
        // Choosing a new level from the pause menu makes the hint available again.
        Tap("Pause", "ButtonBox/GoLevelSelection_btn");
        Panel("Sudoku_Four_LevelSelection").Find("LevelBox").GetChild(2).GetComponent<Button>().Click();
        empty = Cells().Count(c => c.IsNullGrid);
        Tap("Sudoku_Four", "Prompt_btn");
        Assert.Equal(empty - 1, Cells().Count(c => c.IsNullGrid));
    }

    [Fact]
    public void PauseContinuesReplaysAndLeavesWithTheInterstitialWhenAdsAreOn()
    {
        // AdStatus 2 in saved prefs turns on the interstitial, which is loaded on level start and
        // shown on pause.
        OpenSudoku(() => PlayerPrefs.SetInt("AdStatus", 2));
        StartLevel("Nine", 2);
        Assert.Contains("InitIntl", AdsManager.Calls);
        Cells().First(c => c.IsNullGrid).GetComponent<Button>().Click();
        Enter("Nine", 1);
        Host.Run(1.05f);
        Tap("Sudoku_Nine", "Pause_btn");
        // The 2 s under the pause panel are not counted, so the timer still reads 00:00:01 after
        // continuing.
        Host.Run(2f);
        Assert.True(Shown("Pause"));
        Assert.Contains("SHowIntl SudokuPausePanel", AdsManager.Calls);
        Tap("Pause", "ButtonBox/Continue_btn");
        Assert.Equal("00:00:01", Panel("Sudoku_Nine").Find("ShowTimerText").GetComponent<Text>().text);

        Tap("Sudoku_Nine", "Pause_btn");
        Host.Step();
        // Replay clears the entries, so the empty count matches the level's zeros again.
        Tap("Pause", "ButtonBox/Replay_btn");
        Assert.True(Shown("Sudoku_Nine"));
        Assert.Equal(Level("Nine", 2)["Topic"].Count(t => (int)t == 0), Cells().Count(c => c.IsNullGrid));

        Tap("Sudoku_Nine", "Pause_btn");
        Host.Step();
        // Going home shows only the main menu and ends the level's analytics page.
        Tap("Pause", "ButtonBox/GoHome_btn");
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("Sudoku_Nine") || Shown("Sudoku_Nine_LevelSelection"));
        Assert.Contains("PageEnd Sudoku_Nine", Umeng.Analytics.Calls);
    }

    [Fact]
    public void HelpPausesTheTimerAndBackReturnsToTheGame()
    {
        OpenSudoku();
        StartLevel("Six", 3);
        Tap("Sudoku_Six", "GoHelp_btn");
        // Two seconds in help leave the timer at zero, and Escape returns to the game.
        Host.Run(2f);
        Assert.True(Shown("Help"));
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(Shown("Sudoku_Six"));
        Assert.Equal("00:00:00", Panel("Sudoku_Six").Find("ShowTimerText").GetComponent<Text>().text);
    }

    /// <summary>
    /// The second value is the number the tutorial puts in cells[0] for that size.
    /// </summary>
    [Theory]
    [InlineData("Four", 2)]
    [InlineData("Nine", 5)]
    public void LevelOneTutorialWalksThroughItsThreeSteps(string size, int number)
    {
        OpenSudoku();
        StartLevel(size, 1);
        var tutorial = Panel("Sudoku_" + size).Find("TutorialPanel");
        Assert.True(tutorial.gameObject.activeSelf && tutorial.Find("Step_btn_01").gameObject.activeSelf);
        tutorial.Find("Step_btn_01").GetComponent<Button>().Click();
        Assert.True(Cells()[0].transform.Find("Selected").GetComponent<Image>().enabled);
        // Each step waits about a second before the next button is live; after the last step the
        // tutorial hides and the timer starts.
        Host.Run(1.1f);
        Assert.True(tutorial.Find("Step_btn_02").gameObject.activeSelf);
        tutorial.Find("Step_btn_02").GetComponent<Button>().Click();
        Assert.Equal(number.ToString(), Cells()[0].transform.Find("Number").GetComponent<Text>().text);
        Assert.True(Cells()[0].IsRight());
        Host.Run(1.1f);
        tutorial.Find("Step_panel_03/Step_btn_03").GetComponent<Button>().Click();
        Assert.False(tutorial.gameObject.activeSelf);
        Host.Run(1.05f);
        Assert.Equal("00:00:01", Panel("Sudoku_" + size).Find("ShowTimerText").GetComponent<Text>().text);
    }

    [Fact]
    public void PanelsFitTabletsAndTallScreens()
    {
        // Each call reopens the hub and the scene with a new screen size: tall, then tablet, then
        // 1200 by 1920.
        OpenSudoku(() => Host.SetScreen(1080, 2340));
        Assert.Equal(new Vector2(-220, -500), ((RectTransform)Panel("MainMenu").Find("coin")).anchoredPosition);
        StartLevel("Four", 2);
        Assert.Equal(new Vector2(0, -700), ((RectTransform)Panel("Sudoku_Four").Find("CandidateNumberBox")).anchoredPosition);

        OpenSudoku(() => Host.SetScreen(1536, 2048));
        Assert.Equal(new Vector3(0, 317, 0), Panel("MainMenu").Find("SudokuModeSelectionPanel/Four_btn").localPosition);
        OpenSudoku(() => Host.SetScreen(1200, 1920));
        StartLevel("Nine", 2);
        Assert.Equal(new Vector2(170, -150), ((RectTransform)Panel("Sudoku_Nine").Find("Pause_btn")).anchoredPosition);
    }
}
