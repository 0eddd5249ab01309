/*
 * Drives the menu, help and leaderboard scenes of the color-lines game through the test host. Each
 * scene is built by a builder registered in Host.Scenes, then opened and advanced a frame at a
 * time. Taps go through the mouse at world points turned into screen pixels, and drags use raw
 * pixels. The checks cover PlayerPrefs, the active scene, recorded animator calls, table rows and
 * the positions of the views. Each test starts with Game.Reset(), and a saved-state callback runs
 * after that reset and before the scene loads.
 */
using System;
using System.Linq;
using colorlines;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ColorLinesTests
{
    /// <summary>A camera showing 100 screen pixels a world unit, centred on the origin.</summary>
    static void Camera()
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // Half the view height in world units: 9.6 units over the 960 pixels above the screen
        // centre gives the 100 pixels a unit that Tap and Drag count on.
        cam.orthographicSize = 9.6f;
    }

    static GameObject Button(string name, float x, float y)
    {
        // The BoxCollider2D gives a tap something to hit, and the Animator is what Clicked finds
        // by name in Animator.Calls.
        var go = new GameObject(name, typeof(BoxCollider2D), typeof(Animator));
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>A mouse tap at a world point: pressed for one frame, then released.</summary>
    static void Tap(float x, float y)
    {
        // World point to screen pixels about a centre of (540, 960): a tap at (2, 2) lands at
        // (740, 1160).
        Input.SetMouse(new Vector3(540 + 100 * x, 960 + 100 * y, 0), true);
        Host.Step();
        Input.SetMouse(new Vector3(540 + 100 * x, 960 + 100 * y, 0), false);
        Host.Step();
    }

    static string Active { get { return SceneManager.GetActiveScene().name; } }
    /// <summary>
    /// A button counts as clicked if its animator had the clicked bool set to True or was told to
    /// play any state.
    /// </summary>
    static bool Clicked(string name) { return Animator.Calls.Any(c => c.animator.name == name && (c.call == "bool clicked=True" || c.call.StartsWith("play "))); }

    static MainMenu OpenMenu(Action saved = null)
    {
        Game.Reset();
        saved?.Invoke();
        // The scene's objects are built only when SceneManager.Open loads it, so each test can
        // register its own layout.
        Host.Scenes["colorLinesMainMenu"] = () =>
        {
            Camera();
            Button("btnClassic", -2, 2); Button("btnCrazy", 2, 2);
            Button("rHelp", -3, -4); Button("rSettings", -1, -4); Button("rLeaderboard", 1, -4); Button("rRateit", 3, -4);
            new GameObject("PlayerName", typeof(InputField));
            new GameObject("Menu").AddComponent<MainMenu>();
        };
        SceneManager.Open("colorLinesMainMenu");
        Host.Step();
        // Single also checks that the scene built exactly one MainMenu.
        return UnityEngine.Object.FindObjectsOfType<MainMenu>().Single();
    }

    [Fact]
    public void MenuStoresTheModeAndSavesTheSubmittedName()
    {
        var menu = OpenMenu();
        // Before any name is submitted, the menu saves a generated default of Player followed by
        // digits.
        Assert.Matches(@"^Player\d+$", PlayerPrefs.GetString("DefaultPlayerName"));
        Tap(2, 2);
        Assert.Equal(2, PlayerPrefs.GetInt("mode"));
        Assert.True(Clicked("btnCrazy"));
        Tap(-2, 2);
        Assert.Equal(1, PlayerPrefs.GetInt("mode"));

        GameObject.Find("PlayerName").GetComponent<InputField>().Submit("Lina");
        Assert.Equal("Lina", PlayerPrefs.GetString("DefaultPlayerName"));
        // Reopening with a saved name must keep it rather than generate a new default.
        OpenMenu(() => PlayerPrefs.SetString("DefaultPlayerName", "Lina"));
        Assert.Equal("Lina", PlayerPrefs.GetString("DefaultPlayerName"));
    }

    [Theory]
    [InlineData(-3, "rHelp", "ColorLinesHelp")]
    [InlineData(-1, "rSettings", "ColorLinesSettings")]
    [InlineData(1, "rLeaderboard", "ColorLinesLeaderBoard")]
    public void MenuPagesOpenAThirdOfASecondAfterTheTap(float x, string button, string scene)
    {
        OpenMenu();
        Tap(x, -4);
        Assert.True(Clicked(button));
        // The page has not opened at 0.25 s but has by 0.35 s.
        Host.Run(0.25f);
        Assert.Equal("colorLinesMainMenu", Active);
        Host.Run(0.1f);
        Assert.Equal(scene, Active);
    }

    [Fact]
    public void RateCallsItsHandlerAndEscapeQuits()
    {
        var menu = OpenMenu();
        Tap(3, -4);
        Host.Run(0.4f);
        int rated = 0;
        // The handler is swapped in only after a first tap and its wait, so rated counts only the
        // second tap.
        menu.Rate = () => rated++;
        Tap(3, -4);
        Host.Run(0.4f);
        Assert.Equal(1, rated);
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Equal(1, Application.QuitCount);
    }

    [Fact]
    public void ClassicModeButtonOpensThePlayground()
    {
        Game.Reset();
        new GameObject("Buttons").AddComponent<MainMenuButtons>().GoClassicMode();
        Host.Step();
        Assert.Equal("ColorLinesPlayground", Active);
    }

    [Fact]
    public void HelpBackReturnsToTheMenuAfterItsAnimationAndEscapeAtOnce()
    {
        OpenMenu();
        // The Help scene is registered after OpenMenu, whose Game.Reset would otherwise come after
        // it.
        Host.Scenes["ColorLinesHelp"] = () => { Camera(); Button("btnBack", 0, -6); new GameObject("Help").AddComponent<Help>(); };
        SceneManager.Open("ColorLinesHelp");
        Host.Step();
        Tap(0, -6);
        Assert.Contains(Animator.Calls, c => c.call == "play BackButtonClicked");
        Host.Run(0.25f);
        Assert.Equal("ColorLinesHelp", Active);
        Host.Run(0.1f);
        Assert.Equal("colorLinesMainMenu", Active);

        SceneManager.Open("ColorLinesHelp");
        // Escape on Help returns within 0.1 s without the back animation, and unlike Escape on the
        // menu it does not quit.
        Input.PressKey(KeyCode.Escape);
        Host.Run(0.1f);
        Assert.Equal("colorLinesMainMenu", Active);
        Assert.Equal(0, Application.QuitCount);
    }

    static Transform Board(string view) { return GameObject.Find(view).transform; }
    static string[] Rows(string table)
    {
        // One string per row under the table, name text then score text, in child order.
        return GameObject.Find(table).transform.Cast<Transform>().Select(t => t.GetComponent<LeaderBoardItem>().username.text + " " + t.GetComponent<LeaderBoardItem>().score.text).ToArray();
    }

    static void OpenLeaderBoard(Action saved = null)
    {
        Game.Reset();
        saved?.Invoke();
        Host.Scenes["ColorLinesLeaderBoard"] = () =>
        {
            Camera();
            Button("btnBack", -4, 8); Button("LocalTab", -3, 6); Button("TodayTab", 0, 6); Button("OverallTab", 3, 6); Button("LbModeBack", 0, -2.61f);
            foreach (var tab in new[] { "LocalTab", "TodayTab", "OverallTab" }) GameObject.Find(tab).AddComponent<UILabel>();
            // The mode slider starts at x −0.29; ModeToggle expects it at 1.26 once mode 2 is
            // chosen.
            new GameObject("lbModeSelect").transform.position = new Vector3(-0.29f, -2.61f, 0);
            float x = 0;
            // The three scroll views sit side by side at x 0, 4.8 and 9.6, each holding its grid
            // table.
            foreach (var (view, table) in new[] { ("ScrollViewLocal", "TableLocal"), ("ScrollViewToday", "TableToday"), ("ScrollViewAll", "TableAll") })
            {
                var sv = new GameObject(view, typeof(UIScrollView));
                sv.transform.position = new Vector3(x, 0, 0);
                x += 4.8f;
                new GameObject(table, typeof(UIGrid)).transform.SetParent(sv.transform, false);
            }
            // The row template is built while inactive and switched on only once both labels are
            // attached, so anything that runs on activation already finds them.
            var item = new GameObject("LeaderBoardItem");
            item.SetActive(false);
            var row = item.AddComponent<LeaderBoardItem>();
            row.username = new GameObject("Name").AddComponent<UILabel>();
            row.username.transform.SetParent(item.transform, false);
            row.score = new GameObject("Score").AddComponent<UILabel>();
            row.score.transform.SetParent(item.transform, false);
            item.SetActive(true);
            new GameObject("LeaderBoard").AddComponent<LeaderBoard>();
        };
        SceneManager.Open("ColorLinesLeaderBoard");
        // Two frames pass after the load so that the tables are already filled when a test reads
        // them.
        Host.Step();
        Host.Step();
    }

    [Fact]
    public void TablesComeFromSavedScoresAndTheScoreBoard()
    {
        OpenLeaderBoard(() =>
        {
            PlayerPrefs.SetInt("Score1", 420);
            PlayerPrefs.SetInt("Score2", 380);
            // Twenty-five ColorLines scores of 1000 to 1024, all three days old, under names that
            // differ only in a suffix built from i / 10 and i % 10.
            for (int i = 0; i < 25; i++) ScoreBoardService.Add("ColorLines", "73A95BB6" + (0x30 + i / 10).ToString("X4") + (0x30 + i % 10).ToString("X4"), 1000 + i, DateTime.UtcNow.AddDays(-3));
            ScoreBoardService.Add("ColorLines", "5C0F660E", 90, DateTime.UtcNow);
            ScoreBoardService.Add("ColorLines", "5C0F660E", 70, DateTime.UtcNow);
            ScoreBoardService.Add("CrazyLines", "00410042", 5000, DateTime.UtcNow);
        });
        var local = Rows("TableLocal");
        // Two saved scores followed by filler rows: the third is shown as rank 3 with an empty
        // name and a score of 0.
        Assert.Equal(30, local.Length);
        Assert.Equal(new[] { "1.玩家 420", "2.玩家 380", "3. 0" }, local.Take(3));

        var today = Rows("TableToday");
        // The Today table is padded to 10 rows. The same user's 70 does not come second, and
        // neither the three-day-old scores nor the CrazyLines score appear.
        Assert.Equal(10, today.Length);
        Assert.Equal(new[] { "1.小明 90", "2.None 0" }, today.Take(2));
        var all = Rows("TableAll");
        // Overall shows only the top 20 of the 25 old scores, highest first, so 1024 leads.
        Assert.Equal(20, all.Length);
        Assert.Equal("1.玩家24 1024", all[0]);
    }

    [Fact]
    public void ABoardWithNoScoresLeavesTheOnlineTablesEmpty()
    {
        OpenLeaderBoard();
        Assert.Empty(Rows("TableToday"));
        // With no scores the online tables stay empty, and the failure shows only as a logged
        // exception.
        Assert.Contains(Debug.Logs, l => l.StartsWith("UpdateAllTableCallBack Exception"));
    }

    /// <summary>
    /// Unlike Tap, coordinates here are screen pixels. Holding the mouse for two frames moves it,
    /// and release lets go on a third.
    /// </summary>
    static void Drag(float fromX, float toX, float y = 400, bool release = true)
    {
        Input.SetMouse(new Vector3(fromX, y, 0), true);
        Host.Step();
        Input.SetMouse(new Vector3(toX, y, 0), true);
        Host.Step();
        if (release) { Input.SetMouse(new Vector3(toX, y, 0), false); Host.Step(); }
    }

    [Fact]
    public void SwipingPastHalfATablePagesAndTheTablesGlideBack()
    {
        OpenLeaderBoard();
        // A 140-pixel swipe (1.4 units) falls short of half a 4.8-unit table, so the Local table
        // glides back to 0.
        Drag(540, 400);
        Host.Run(2f);
        Assert.Equal(0, Board("ScrollViewLocal").position.x, 3);

        // A 340-pixel swipe passes half a table, about 240 pixels, so it pages to Today and marks
        // its tab in bold with an outline.
        Drag(540, 200);
        Assert.Equal(FontStyle.Bold, GameObject.Find("TodayTab").GetComponent<UILabel>().fontStyle);
        Assert.Equal(UILabel.Effect.Outline, GameObject.Find("TodayTab").GetComponent<UILabel>().effectStyle);
        Host.Step();
        float gliding = Board("ScrollViewToday").position.x;
        // One frame after release the Today view is still gliding: it started at 4.8 and the drag
        // took it 3.4 units left.
        Assert.InRange(gliding, 0.5f, 1.4f);
        Input.SetMouse(new Vector3(540, 400, 0), true);
        Host.Step();
        Host.Step();
        // Pressing again freezes the glide for as long as the mouse is held down.
        Assert.Equal(gliding, Board("ScrollViewToday").position.x, 3);
        Input.SetMouse(new Vector3(540, 400, 0), false);
        Host.Run(2f);
        // Once released, the glide ends with Today centred and its neighbours one table width
        // (4.8) either side.
        Assert.Equal((-4.8f, 0f, 4.8f), (Board("ScrollViewLocal").position.x, Board("ScrollViewToday").position.x, Board("ScrollViewAll").position.x));
    }

    [Fact]
    public void TabTapsChooseTheTable()
    {
        OpenLeaderBoard();
        Tap(3, 6);
        Host.Run(2f);
        Assert.Equal(0, Board("ScrollViewAll").position.x, 3);
        Assert.Equal(FontStyle.Normal, GameObject.Find("LocalTab").GetComponent<UILabel>().fontStyle);
    }

    [Fact]
    public void ModeToggleSavesMovesTheSliderAndReloadsTheOtherBoard()
    {
        OpenLeaderBoard(() => ScoreBoardService.Add("CrazyLines", "00410042", 5000, DateTime.UtcNow));
        // Tapping LbModeBack switches mode 1 to 2, saves it, and moves the slider; a second tap
        // switches back to 1.
        Tap(0, -2.61f);
        Assert.Equal(2, PlayerPrefs.GetInt("mode"));
        Host.Run(0.6f);
        Host.Step();
        Assert.Equal(new Vector3(1.26f, -2.61f, 0), GameObject.Find("lbModeSelect").transform.position);
        // After the switch, the Today table reloads from the CrazyLines board, so the entry added
        // before loading leads it.
        Assert.Equal("1.AB 5000", Rows("TableToday")[0]);

        Tap(0, -2.61f);
        Assert.Equal(1, PlayerPrefs.GetInt("mode"));
    }

    [Fact]
    public void BackReturnsToTheMenu()
    {
        OpenLeaderBoard();
        // Back leaves the board for the menu within 0.4 s, after the button's animation.
        Tap(-4, 8);
        Host.Run(0.4f);
        Assert.Equal("colorLinesMainMenu", Active);
    }
}
