/*
 * Drives the Push Squares minigame end to end through the test host. Open builds the hub and then
 * a hand-made scene whose objects carry the names the game code looks up, with a SceneContext
 * wired to the game and menu installers. Each test then loads levels, clicks squares through
 * simulated mouse input, and advances frames or seconds with Host.Step and Host.Run before
 * asserting. State carries between steps through PlayerPrefs and PrefsCenter, which the optional
 * callback passed to Game.OpenHub can seed. The last test checks the component order returned by
 * Zenject's internal helper.
 */
using System;
using System.Globalization;
using System.Linq;
using PushSquares;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenject;
using Zenject.Internal;

public class PushSquaresTests
{
    /// <summary>
    /// Writes an instance field by reflection, public or not, so installer settings can be filled
    /// in from outside; GetField returns null for an unknown name, so a misspelt field throws here.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>
    /// Creates the object inactive. Because GameObject.Find skips inactive objects, Shown reports
    /// such a panel as hidden until a menu state turns it on.
    /// </summary>
    static GameObject Panel(string name, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Adds a Text child; passing false to SetParent keeps its local values instead of its world
    /// position.
    /// </summary>
    static Text Label(GameObject parent)
    {
        var t = new GameObject("Text").AddComponent<Text>();
        t.transform.SetParent(parent.transform, false);
        return t;
    }

    /// <summary>The hub first (for the player level), then the Push Squares scene as the host holds it.</summary>
    static void Open(Action saved = null)
    {
        // The builder registered under this scene name creates the scene's objects when the host
        // loads a scene of that name.
        Game.OpenHub(saved: saved);
        Host.Scenes["PushTheSquares_Scene"] = () =>
        {
            // A size of 9.6 shows 19.2 world units of height, which matches ClickSquare's mapping
            // of 100 pixels a unit on a 1920-pixel-tall screen.
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().orthographicSize = 9.6f;
            new GameObject("BackGround");
            new GameObject("ToggleButtonSound", typeof(Image));
            new GameObject("Menu").AddComponent<MenuEvents>();
            var levels = Panel("LevelChoose");
            // Four level buttons labelled 1 to 4. The first test expects only the first to be
            // interactable on a fresh launch.
            for (int i = 1; i <= 4; i++)
            {
                var b = new GameObject("Level" + i, typeof(Button), typeof(BtnChooseLevel));
                b.transform.SetParent(levels.transform, false);
                Label(b).text = i.ToString();
            }
            var pre = Panel("PreInGame"); var complete = Panel("LevelComplete");
            var installers = new GameObject("Installers");
            // Installers stays inactive while settings are written, so SceneContext and the
            // installers do not wake before their fields are set; the SetActive(true) at the end
            // starts the container.
            installers.SetActive(false);
            var game = installers.AddComponent<GameInstaller>();
            Set(game, "settings", new GameInstaller.Settings
            {
                gameFieldManager = new GameFieldManager.SceneObjSettings { field = new GameObject("Field").transform },
                audioPlayer = new AudioPlayer.SceneObjSettings { audioSource = new GameObject("Audio").AddComponent<AudioSource>() },
            });
            var menu = installers.AddComponent<MenuInstaller>();
            Set(menu, "settings", new MenuInstaller.Settings
            {
                menuHandler = new MenuHandler.SceneObjSettings { ratePanel = Panel("Rate") },
                btnSoundCtrl = new BtnSoundCtrl.SceneSettings(),
                states = new MenuInstaller.Settings.StateSettings
                {
                    preInGame = new MenuStatePreInGame.SceneObjSettings { panel = pre, levelText = Label(pre) },
                    inGame = new MenuStateInGame.SceneObjSettings { panel = Panel("InGame") },
                    levelComplete = new MenuStateLevelComplete.SceneObjSettings { panel = complete, levelText = Label(complete) },
                    levelChoose = new MenuStateLevelChoose.SceneObjSettings { panel = levels, levelButtons = levels.transform },
                },
            });
            // Reads the stored settings back to put a SoundIcon image into the sound controller's
            // imgSound field; the sound tests later find that icon by name.
            Set(menu.GetType().GetField("settings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(menu) is MenuInstaller.Settings s ? s.btnSoundCtrl : null,
                "imgSound", new GameObject("SoundIcon").AddComponent<Image>());
            var context = installers.AddComponent<SceneContext>();
            context.installers.AddRange(new MonoInstaller[] { game, menu });
            foreach (var so in new[] { typeof(GameSettingsInstaller), typeof(MenuSettingInstaller), typeof(LeaderBoardSettingsInstaller), typeof(SharingSettingsInstaller) })
                context.scriptableObjectInstallers.Add((ScriptableObjectInstaller)Resources.Load("PushSquares/" + so.Name, so));
            installers.SetActive(true);
        };
        // Two frames after loading let the scene builder and the start-up code run before any test
        // looks at the scene.
        SceneManager.LoadScene("PushSquares/PushTheSquares_Scene");
        Host.Step();
        Host.Step();
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so this reports whether a panel is currently on.
    /// </summary>
    static bool Shown(string panel) { return GameObject.Find(panel) != null; }
    static Square[] Squares() { return UnityEngine.Object.FindObjectsOfType<Square>(); }
    /// <summary>
    /// Loads a level the way a level button does: BtnLevelLoad reads the level number from a Text,
    /// here a throwaway one holding the level's digits.
    /// </summary>
    static void Load(int level)
    {
        var t = new GameObject("n").AddComponent<Text>();
        t.text = level.ToString();
        UnityEngine.Object.FindObjectsOfType<MenuEvents>().Single().BtnLevelLoad(t);
        Host.Step();
    }

    /// <summary>A click on the square's cell: the camera shows 100 pixels a unit around the origin.</summary>
    static void ClickSquare(Square s)
    {
        // Maps world to screen around the centre (540, 960). For example, a square at (1, 2) is
        // pressed at (640, 1160) for one frame, then the button is released.
        var p = s.transform.position;
        Input.SetMouse(new Vector3(540 + 100 * p.x, 960 + 100 * p.y, 0), true);
        Host.Step();
        Input.SetMouse(Vector3.zero, false);
    }

    /// <summary>
    /// Taps are indexes into Squares(), which is looked up again before each click.
    /// </summary>
    static void Solve(int level, params int[] taps)
    {
        foreach (var i in taps) ClickSquare(Squares()[i]);
    }

    [Fact]
    public void FirstLaunchUnlocksLevelOneTurnsSoundOnAndWaitsOnTheLevelMenu()
    {
        // The 1080 by 2160 screen is set before the hub opens; the expected background scale
        // belongs to that size.
        Open(() => Host.SetScreen(1080, 2160));
        Assert.Equal((BtnChooseLevel.Status.UnLocked, true, 1), (PrefsCenter.GetLevelStatus(1), PrefsCenter.IsSoundOn, PrefsCenter.GameEnterCount));
        Assert.Equal("SoundOn", GameObject.Find("SoundIcon").GetComponent<Image>().sprite.name);
        Assert.Equal(new Vector3(0.93f, 1.041f, 1f), GameObject.Find("BackGround").transform.localScale);
        Assert.True(Shown("LevelChoose"));
        Assert.Equal(new[] { true, false, false, false }, GameObject.Find("LevelChoose").GetComponentsInChildren<Button>().Select(b => b.interactable));
        Assert.Empty(Squares());
        Assert.Contains("Init", LeaderBoardsCtrl.Calls);
    }

    [Fact]
    public void ChosenLevelLoadsWithThePreGameMenuThenPlays()
    {
        Open();
        Load(2);
        Assert.Equal(2, Squares().Length);
        Assert.True(Shown("PreInGame"));
        Assert.Equal("Level 2", GameObject.Find("PreInGame").GetComponentInChildren<Text>().text);
        // The pre-game menu lasts about a second, so after 1.05 s the in-game panel has replaced
        // it.
        Host.Run(1.05f);
        Assert.True(Shown("InGame") && !Shown("PreInGame"));
    }

    [Fact]
    public void TappedSquaresMoveByTheRulesAndStepBackUndoes()
    {
        Open();
        Load(4);
        var sq = Squares();
        // On level 4, one tap moves sq[1] to (1, 1). Three taps bring sq[2] to (4, 0), and a
        // fourth tap leaves it there.
        ClickSquare(sq[1]);
        Assert.Equal((1, 1), (sq[1].x, sq[1].y));
        ClickSquare(sq[2]);
        ClickSquare(sq[2]);
        ClickSquare(sq[2]);
        Assert.Equal((4, 0), (sq[2].x, sq[2].y));
        ClickSquare(sq[2]);
        Assert.Equal((4, 0), (sq[2].x, sq[2].y));

        var menu = UnityEngine.Object.FindObjectsOfType<MenuEvents>().Single();
        // Two step-backs in a row after a wait move sq[2] back only one cell, to (4, 1); after a
        // second wait, the next one takes it to (4, 2).
        Host.Run(1.05f);
        menu.BtnStepBack();
        menu.BtnStepBack();
        Assert.Equal((4, 1), (sq[2].x, sq[2].y));
        Host.Run(1.05f);
        menu.BtnStepBack();
        Assert.Equal((4, 2), (sq[2].x, sq[2].y));

        // The transparency button sets the squares' alpha to 0.4, and pressing it again restores
        // 1.
        menu.BtnTransparentMaker();
        Assert.Equal(0.4f, sq[0].GetComponent<SpriteRenderer>().color.a, 3);
        menu.BtnTransparentMaker();
        Assert.Equal(1f, sq[0].GetComponent<SpriteRenderer>().color.a, 3);
    }

    [Fact]
    public void PushingMovesTheSquaresInTheWayAndABlockedEndStopsAll()
    {
        Open();
        Load(3);
        var sq = Squares();
        // On level 3, sq[0] pushes sq[1] ahead of it. After two more taps the pair sits at (2, 1)
        // and (3, 1), so one tap moved both and the other moved neither.
        ClickSquare(sq[0]);
        Assert.Equal(((1, 1), (2, 1)), ((sq[0].x, sq[0].y), (sq[1].x, sq[1].y)));
        ClickSquare(sq[0]);
        ClickSquare(sq[0]);
        Assert.Equal(((2, 1), (3, 1)), ((sq[0].x, sq[0].y), (sq[1].x, sq[1].y)));
    }

    [Fact]
    public void SolvingMarksPassedUnlocksNextCountsAndShowsCompleteAfterTheWait()
    {
        Open();
        Load(1);
        // Two taps on square 0 solve level 1. The level is marked passed, level 2 is unlocked, the
        // completion is counted, and the player level rises to 2.
        Solve(1, 0, 0);
        Assert.Equal((BtnChooseLevel.Status.Passed, BtnChooseLevel.Status.UnLocked, 1), (PrefsCenter.GetLevelStatus(1), PrefsCenter.GetLevelStatus(2), PrefsCenter.LevelsCompleteQTY));
        Assert.Equal(2, PlayerPrefs.GetInt("playerlevel"));
        // The complete panel appears between 0.9 and 1.1 s after the solve.
        Host.Run(0.9f);
        Assert.False(Shown("LevelComplete"));
        Host.Run(0.2f);
        Assert.True(Shown("LevelComplete"));

        // Replaying a passed level counts the completion again, bringing it to 2, but leaves the
        // player level at 2.
        UnityEngine.Object.FindObjectsOfType<MenuEvents>().Single().BtnRestart();
        Host.Step();
        Solve(1, 0, 0);
        Host.Run(1.1f);
        Assert.Equal((2, 2), (PrefsCenter.LevelsCompleteQTY, PlayerPrefs.GetInt("playerlevel")));

        // BtnNextLevel loads level 2, which has two squares, and starts again with the pre-game
        // menu.
        UnityEngine.Object.FindObjectsOfType<MenuEvents>().Single().BtnNextLevel();
        Host.Step();
        Assert.Equal(2, Squares().Length);
        Assert.True(Shown("PreInGame"));
    }

    [Fact]
    public void RewardedVideoSkipsTheLevelWithoutPassingIt()
    {
        Open();
        Load(1);
        Host.Run(1.05f);
        // The rewarded button alone shows nothing. Only after the ad reports it was watched does
        // the complete panel appear; level 1 stays unlocked rather than passed, and level 2 is
        // unlocked.
        UnityEngine.Object.FindObjectsOfType<MenuEvents>().Single().BtnRewVideo();
        Host.Step();
        Assert.False(Shown("LevelComplete"));
        AdsManager.WatchRewardedVideo();
        Host.Step();
        Host.Step();
        Assert.True(Shown("LevelComplete"));
        Assert.Equal((BtnChooseLevel.Status.UnLocked, BtnChooseLevel.Status.UnLocked), (PrefsCenter.GetLevelStatus(1), PrefsCenter.GetLevelStatus(2)));
    }

    [Theory]
    [InlineData("BtnHome")]
    [InlineData("BtnSelectLevel")]
    [InlineData("BtnPause")]
    public void MenuButtonsStopTheFieldUnderTheLevelMenuAndBackReturns(string button)
    {
        Open();
        Load(1);
        var menu = UnityEngine.Object.FindObjectsOfType<MenuEvents>().Single();
        // The handler is called by name through reflection, so each inline button name must match
        // a public MenuEvents method.
        typeof(MenuEvents).GetMethod(button).Invoke(menu, null);
        Host.Step();
        Assert.True(Shown("LevelChoose"));
        var sq = Squares()[0];
        // While the level menu covers the field, a click leaves the square at x 0; after BtnBack,
        // the same click moves it to 1.
        ClickSquare(sq);
        Assert.Equal(0, sq.x);

        menu.BtnBack();
        Host.Step();
        Assert.True(Shown("InGame"));
        ClickSquare(Squares()[0]);
        Assert.Equal(1, Squares()[0].x);
    }

    [Fact]
    public void RatingIsAskedEveryFifthLevelAndShareOpensTheSheet()
    {
        // Four completions are seeded, so finishing one more makes the fifth and brings up the
        // rating panel.
        Open(() => PlayerPrefs.SetInt("PS_LevelsCompleteQTY", 4));
        Load(1);
        // GameTestEvent raises the level-complete event directly instead of solving the level.
        GameTestEvent.OnLevelComplete();
        Host.Step();
        Host.Step();
        Assert.True(Shown("Rate"));
        var menu = UnityEngine.Object.FindObjectsOfType<MenuEvents>().Single();
        // Answering yes marks the shared config as rated, sends GoRate through the Java object,
        // and swaps the rating panel for the complete panel.
        menu.BtnRateYes();
        Assert.True(popStar.Config.SharedConfig.Rated);
        Assert.Equal("GoRate", AndroidJavaObject.Calls.Single().method);
        Assert.True(Shown("LevelComplete") && !Shown("Rate"));

        menu.BtnShare();
        Assert.Equal("Push the squares onto their targets!", ShareSheet.Shared.Single());
    }

    [Fact]
    public void SoundButtonFlipsTheSettingAndBothIcons()
    {
        Open();
        var menu = UnityEngine.Object.FindObjectsOfType<MenuEvents>().Single();
        // Turning sound off plays no click, while turning it back on plays one Click. The toggle
        // image and the icon, dimmed to 0.5 alpha when off, both follow the setting.
        menu.BtnSound();
        Assert.False(PrefsCenter.IsSoundOn);
        Assert.Equal("SoundOff", GameObject.Find("ToggleButtonSound").GetComponent<Image>().sprite.name);
        Assert.Equal(0.5f, GameObject.Find("SoundIcon").GetComponent<Image>().color.a);
        Assert.Empty(AudioSource.Played);
        menu.BtnSound();
        Assert.Equal(("SoundOn", 1f), (GameObject.Find("SoundIcon").GetComponent<Image>().sprite.name, GameObject.Find("SoundIcon").GetComponent<Image>().color.a));
        Assert.Equal("Click", AudioSource.Played.Single().clip.name);
    }

    [Fact]
    public void LeaderboardsAndAchievementsReportThenOpen()
    {
        // Seven completions are seeded; that count is the score reported to the leaderboard.
        Open(() => PlayerPrefs.SetInt("PS_LevelsCompleteQTY", 7));
        var menu = UnityEngine.Object.FindObjectsOfType<MenuEvents>().Single();
        menu.BtnLeaders();
        menu.BtnAchievs();
        // Skip(1) drops the Init call made at launch. Each button reports before opening its view:
        // the leaderboard button reports the score and achievements, and the achievements button
        // reports achievements.
        Assert.Equal(new[] { "ReportScore 7 push_squares_levels", "ReportAchievements first_level,five_levels", "ShowLeaderboard push_squares_levels True",
            "ReportAchievements first_level,five_levels", "ShowAchievments" }, LeaderBoardsCtrl.Calls.Skip(1));
    }

    [Fact]
    public void PausingAddsTheTimeSinceResumeToTheSavedOnlineTime()
    {
        Open();
        // Seeds 10 minutes of saved time and a resume time 120 s before midnight.
        PlayerPrefs.SetString("saveOnlineTime", "00:10:00");
        // Resumed yesterday at 23:58, paused after midnight.
        PlayerPrefs.SetString("OnlineTime", DateTime.Today.AddMinutes(-2).ToString("yyyy-MM-dd HH:mm:ss"));
        double sinceMidnight = (DateTime.Now - DateTime.Today).TotalSeconds;
        Host.SendToAll("OnApplicationPause", true);
        // The expected total is 600 saved seconds, plus 120 before midnight, plus the seconds
        // since midnight; the range allows for the clock moving during the call.
        Assert.InRange(TimeSpan.Parse(PlayerPrefs.GetString("saveOnlineTime")).TotalSeconds, 720 + sinceMidnight - 1, 720 + sinceMidnight + 2);
        // Resuming stores the current time as the new resume point, in the same format the test
        // parses.
        Host.SendToAll("OnApplicationPause", false);
        Assert.InRange((DateTime.Now - DateTime.ParseExact(PlayerPrefs.GetString("OnlineTime"), "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture)).TotalSeconds, -1, 2);
    }

    [Fact]
    public void InjectableComponentsComeChildrenFirstAndStopAtAContext()
    {
        // Game.Reset clears earlier objects, so only this hierarchy is searched.
        Game.Reset();
        var root = new GameObject("Root", typeof(Camera));
        var child = new GameObject("Child", typeof(Image));
        child.transform.SetParent(root.transform, false);
        var context = new GameObject("Context", typeof(GameObjectContext), typeof(Text));
        context.transform.SetParent(root.transform, false);
        new GameObject("Inside", typeof(Button)).transform.SetParent(context.transform, false);
        // With true, the child's RectTransform and Image come first. The Context child adds only
        // its GameObjectContext, skipping its Text and the Inside subtree. The root's own
        // RectTransform and Camera come last. With false, only the root's own components are
        // returned.
        var found = ZenUtilInternal.GetInjectableComponentsBottomUp(root, true).Select(c => c.GetType().Name);
        Assert.Equal(new[] { "RectTransform", "Image", "GameObjectContext", "RectTransform", "Camera" }, found);
        Assert.Equal(new[] { "RectTransform", "Camera" }, ZenUtilInternal.GetInjectableComponentsBottomUp(root, false).Select(c => c.GetType().Name));
    }
}
