/*
 * Checks the Hexa puzzle's world choice, level choice and play scene under the test host. Open
 * registers a builder for each of the three scenes, opens one, and runs its first frame. Each test
 * first resets static state and seeds PlayerPrefs or GameState. It then clicks buttons or shows
 * dialogs, steps or runs the host so that delayed scene loads and dialog swaps happen, and checks
 * labels, sprites, chosen world or level, recorded sounds and the active scene.
 */
using System.Linq;
using Hexa_Puzzle;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HexaTests
{
    /// <summary>The Hexa scenes as the host holds them: worlds, three pages of 20 levels, the play scene.</summary>
    static void Open(string scene)
    {
        // Scenes are registered as builder delegates keyed by name, and every builder is
        // registered before the final SceneManager.Open, so whichever scene a click loads later
        // can be built.
        Host.Scenes["SelectWorld"] = () =>
        {
            new GameObject("Sound").AddComponent<Sound>();
            var list = new GameObject("Worlds");
            for (int w = 0; w < 3; w++)
            {
                var b = Game.Child(list, "World" + w);
                // Unity holds back Awake and OnEnable of components added to an inactive object
                // until it is activated, so the world button only wakes once progressText below is
                // wired.
                b.SetActive(false);
                b.AddComponent<ButtonWorld>().progressText = Game.Child(b, "Progress").AddComponent<Text>();
                b.SetActive(true);
            }
        };
        Host.Scenes["SelectLevel"] = () =>
        {
            new GameObject("Sound").AddComponent<Sound>();
            var pages = new GameObject("Pages");
            for (int p = 0; p < 3; p++)
            {
                var page = Game.Child(pages, "Page" + p);
                for (int i = 0; i < 20; i++)
                {
                    // Three pages of 20 give the 60 buttons that the level tests index from 0 to
                    // 59; Image and Button are added up front because the state is read back from
                    // the sprite and the interactable flag.
                    var b = Game.Child(page, "Level", typeof(Image), typeof(Button));
                    var level = b.AddComponent<ButtonLevel>();
                    level.levelText = Game.Child(b, "Text").AddComponent<Text>();
                    // The assertions tell sprites apart only by name.
                    level.pass = new Sprite { name = "pass" }; level.current = new Sprite { name = "current" }; level.locked = new Sprite { name = "locked" };
                }
            }
        };
        Host.Scenes["Main"] = () =>
        {
            new GameObject("Sound").AddComponent<Sound>();
            new GameObject("MainController").AddComponent<MainController>();
            new GameObject("Dialogs").AddComponent<DialogController>();
            new GameObject("Home").AddComponent<HomeController>();
        };
        SceneManager.Open(scene);
        Host.Step();
    }

    [Fact]
    public void WorldButtonsShowProgressAndOpenTheLevelChoice()
    {
        Game.Reset();
        // World index 1 reads the key for world 2, as chosenWorld becomes 2 on its click; 13
        // unlocked shows as 12 done, the unlocked level itself not yet passed.
        PlayerPrefs.SetInt("unlocked_level_2", 13);
        Open("SelectWorld");
        var worlds = Object.FindObjectsOfType<ButtonWorld>();
        Assert.Equal(new[] { "0/60", "12/60", "0/60" }, worlds.Select(w => w.progressText.text));
        worlds[1].OnClick();
        Assert.Equal(2, GameState.chosenWorld);
        Assert.Single(AudioSource.Played);
        Host.Step();
        // Build index 5 is the scene this test names the level choice; the load is checked only
        // after a further frame.
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LevelButtonsNumberThemselvesAndLockLevelsPastTheUnlockedOne()
    {
        Game.Reset();
        GameState.chosenWorld = 3;
        PlayerPrefs.SetInt("unlocked_level_3", 25);
        Open("SelectLevel");
        var levels = Object.FindObjectsOfType<ButtonLevel>();
        Assert.Equal(Enumerable.Range(1, 60).Select(i => i.ToString()), levels.Select(l => l.levelText.text));
        // With 25 unlocked, index 23 is level 24 (passed), index 24 is level 25 (current) and
        // index 25 is level 26 (locked).
        Assert.Equal(new[] { "pass", "current", "locked" }, new[] { 23, 24, 25 }.Select(i => levels[i].GetComponent<Image>().sprite.name));
        Assert.True(levels[24].GetComponent<Button>().interactable);
        Assert.False(levels[25].GetComponent<Button>().interactable);
        // Locked levels also get a fixed label colour, compared exactly after conversion from
        // 8-bit values.
        Assert.Equal((Color)new Color32(141, 112, 42, 255), levels[25].levelText.color);

        // Buttons are one-based, so index 24 picks level 25.
        levels[24].OnClick();
        Assert.Equal(25, GameState.chosenLevel);
        Assert.Single(AudioSource.Played);
        Host.Step();
        Assert.Equal(("Main", 6), (SceneManager.GetActiveScene().name, SceneManager.GetActiveScene().buildIndex));
    }

    [Fact]
    public void DebugUnlocksAllSixtyLevels()
    {
        Game.Reset();
        // IsDebug is read when the config loads, so LoadAll follows it; the last level, index 59,
        // then shows as current and the one before it as passed.
        PlayerPrefs.SetInt("IsDebug", 1);
        popStar.Config.SharedConfig.LoadAll();
        Open("SelectLevel");
        var levels = Object.FindObjectsOfType<ButtonLevel>();
        Assert.Equal("pass", levels[58].GetComponent<Image>().sprite.name);
        Assert.Equal("current", levels[59].GetComponent<Image>().sprite.name);
    }

    static CompleteDialog ShowComplete(int level)
    {
        Game.Reset();
        // English, so that the title check below reads the English text.
        Host.Language = SystemLanguage.English;
        GameState.chosenLevel = level;
        Open("Main");
        DialogController.instance.ShowDialog(DialogType.Complete, DialogShow.REPLACE_CURRENT);
        Host.Step();
        return Object.FindObjectsOfType<CompleteDialog>().Single();
    }

    [Fact]
    public void CompleteDialogShowsTheTitleAndPlayerLevelThenReplays()
    {
        var dialog = ShowComplete(7);
        Assert.Equal("Completed", dialog.transform.Find("Content/Title").GetComponent<Text>().text);
        // Set after the dialog opened: the label follows the saved value on the next frame.
        PlayerPrefs.SetInt("playerlevel", 9);
        Host.Step();
        Assert.Equal("9", dialog.playerlevel.text);

        dialog.transform.Find("Content/Replay").GetComponent<Button>().Click();
        Host.Step();
        // Unity's bool conversion is false once an object is destroyed, so this checks that the
        // dialog was closed.
        Assert.False(dialog);
        Assert.Equal(("Main", 7), (SceneManager.GetActiveScene().name, GameState.chosenLevel));
        Assert.Single(AudioSource.Played);
    }

    /// <summary>
    /// Level 7 moves on to 8 in the play scene (index 6); level 60, the last, stays at 60 and goes
    /// back to index 5.
    /// </summary>
    [Theory]
    [InlineData(7, 8, 6)]
    [InlineData(60, 60, 5)]
    public void NextGoesToTheNextLevelOrBackAfterTheLast(int level, int next, int scene)
    {
        var dialog = ShowComplete(level);
        dialog.transform.Find("Content/Next").GetComponent<Button>().Click();
        Host.Step();
        Assert.Equal((next, scene), (GameState.chosenLevel, SceneManager.GetActiveScene().buildIndex));
    }

    [Fact]
    public void DailyGiftReplacesTheOpenDialogHalfASecondLater()
    {
        ShowComplete(1);
        var home = Object.FindObjectsOfType<HomeController>().Single();
        home.OnClick(0);
        Assert.Single(AudioSource.Played);
        home.OnDailyGiftReached();
        // 0.45 s is just short of the half-second delay and 0.55 s just past it, which brackets
        // the swap.
        Host.Run(0.45f);
        Assert.NotNull(Object.FindObjectsOfType<CompleteDialog>().SingleOrDefault());
        Host.Run(0.1f);
        Assert.Null(Object.FindObjectsOfType<CompleteDialog>().SingleOrDefault());
        var gift = Object.FindObjectsOfType<Dialog>().Single();
        Assert.Equal("DailyGift(Clone)", gift.name);
        // Closing the gift leaves no dialog at all, so the replaced Complete dialog does not come
        // back.
        gift.transform.Find("Content/Close").GetComponent<Button>().Click();
        Host.Step();
        Assert.Empty(Object.FindObjectsOfType<Dialog>());
    }
}
