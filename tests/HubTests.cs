/*
 * Checks the hub scene: start-up defaults and channel choice, menu buttons that open games after a
 * short delay, the unlock panel for locked games, online-time rewards, the rating prompt, coin
 * purchases and Config loading. Most tests start from Game.OpenHub, which resets static state,
 * lets a callback seed saved data before the hub builds, and runs one frame. Host.Run advances
 * time for delayed actions. The recorded call lists for analytics, audio, animator triggers,
 * native popups and Java calls serve as evidence of what the game did.
 */
using System;
using System.Linq;
using Hexa_Puzzle;
using popStar;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HubStartTests
{
    [Fact]
    public void NewInstallGetsDefaultsChannelAnalyticsAndAdTypes()
    {
        // With the default identifier and language, a new install seeds playerlevel, maxexp and
        // exp as 1, 1, 0 and, with no remote value, uses ad types 3 and 1.
        Game.OpenHub();
        Assert.Equal(new[] { 1, 1, 0 }, new[] { PlayerPrefs.GetInt("playerlevel"), PlayerPrefs.GetInt("maxexp"), PlayerPrefs.GetInt("exp") });
        Assert.Equal("huawei", Config.SharedConfig.ChannelString);
        Assert.Contains("Start YOUR_UMENG_APP_KEY huawei", Umeng.Analytics.Calls);
        Assert.Contains("SetInstallChannel huawei", MtaService.Calls);
        Assert.Equal((3, 1), (Config.SharedConfig.AdSucType, Config.SharedConfig.AdFailType));
        Assert.True(Config.IsFirst);
        // Hub labels follow the install language, here Simplified Chinese.
        Assert.Equal("六角拼图", GameObject.Find("BthShape").transform.Find("Text").GetComponent<Text>().text);
        // On this install the store button starts hidden.
        Assert.False(GameObject.Find("footer").transform.Find("store").gameObject.activeSelf);

        // The coin label is refreshed from the config on the next frame, not when the value is
        // assigned.
        Config.SharedConfig.MyCoin = 42;
        Host.Step();
        Assert.Equal("42", Game.Find<Text>("coin").text);
    }

    [Fact]
    public void EnglishVivoInstallWithRemoteAdTypeAndOldHint()
    {
        // The callback runs after Reset and before the hub scene builds, so values set here look
        // like data saved by an earlier run.
        Game.OpenHub("com.hub.vivo", SystemLanguage.English, () =>
        {
            // The remote value 42 yields ad types 4 and 2.
            MtaService.CustomProperties["intlCtrl"] = "42";
            // A value under the old key hint must move to prompt, and the old key is removed.
            PlayerPrefs.SetInt("hint", 7);
        });
        Assert.Equal("vivo", Config.SharedConfig.ChannelString);
        Assert.False(Config.IsFirst);
        Assert.Equal((4, 2), (Config.SharedConfig.AdSucType, Config.SharedConfig.AdFailType));
        Assert.Equal(7, PlayerPrefs.GetInt("prompt"));
        Assert.False(PlayerPrefs.HasKey("hint"));
        var label = GameObject.Find("BtnUnball").transform.Find("Text").GetComponent<Text>();
        // English labels also set their own font size.
        Assert.Equal(("Unroll Ball", 60), (label.text, label.fontSize));
    }

    /// <summary>
    /// Each reply names a different province; the expected flag shows that one turns ads off and
    /// the other on.
    /// </summary>
    [Theory]
    [InlineData("var remote_ip_info = {\"province\":\"\\u5e7f\\u4e1c\"}", false)]
    [InlineData("var remote_ip_info = {\"province\":\"\\u5317\\u4eac\"}", true)]
    public void AdsFollowTheRegionTheLookupReplies(string reply, bool showAds)
    {
        var listener = new System.Net.HttpListener();
        // The port depends on the process id and falls between 18000 and 18999, so separate test
        // processes are unlikely to pick the same one.
        int port = 18000 + System.Environment.ProcessId % 1000;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // Only the first request is answered, with the reply text as the whole body.
        listener.GetContextAsync().ContinueWith(t =>
        {
            var body = System.Text.Encoding.UTF8.GetBytes(reply);
            t.Result.Response.OutputStream.Write(body, 0, body.Length);
            t.Result.Response.Close();
        });
        try
        {
            // AdStatus 2 and the server address send the region lookup to the local listener;
            // ShowAds starts at the opposite value so the loop below can tell when the reply has
            // been applied.
            Game.OpenHub("com.hub.lenovo", saved: () => { PlayerPrefs.SetInt("AdStatus", 2); WWW.Server = "http://127.0.0.1:" + port; AdsManager.ShowAds = !showAds; });
            // The reply comes in on another thread, so frames are stepped for up to about two
            // seconds (200 × 10 ms) until the flag flips.
            for (int i = 0; i < 200 && AdsManager.ShowAds != showAds; i++) { System.Threading.Thread.Sleep(10); Host.Step(); }
            Assert.Equal(showAds, AdsManager.ShowAds);
            // The banner is destroyed whichever way the reply goes.
            Assert.Contains("DestoryBanner", AdsManager.Calls);
        }
        finally { listener.Stop(); }
    }

    /// <summary>
    /// Several identifiers carry two channel markers, so the expected channel shows which marker is
    /// checked first.
    /// </summary>
    [Theory]
    [InlineData("com.nearme.gamecenter.mi", "oppo")]
    [InlineData("com.vivo.mi", "xiaomi")]
    [InlineData("com.jinli.vivo", "jinli")]
    [InlineData("com.hub.mz", "meizu")]
    [InlineData("com.lenovo.hub", "lenovo")]
    [InlineData("com.wifi.hub", "wifi")]
    public void ChannelIsTheFirstMatchInOrder(string identifier, string channel)
    {
        Game.OpenHub(identifier);
        Assert.Equal(channel, Config.SharedConfig.ChannelString);
    }

    [Fact]
    public void ChannelIsSetOncePerRun()
    {
        Game.OpenHub("com.hub.vivo");
        // Changing the identifier and reloading Home must not redo the setup: the channel stays,
        // and only one analytics start is logged.
        Host.Identifier = "com.hub.lenovo";
        SceneManager.LoadScene("Home");
        Host.Step();
        Assert.Equal("vivo", Config.SharedConfig.ChannelString);
        Assert.Single(Umeng.Analytics.Calls, c => c.StartsWith("Start "));
    }

    [Fact]
    public void PlayerLevelRisesAtMaxExpWithHalfLevelPlusFiveCoins()
    {
        Game.OpenHub();
        // Level 5 with maxexp 5: the first call takes exp from 3 to 4. The second reaches 5, so
        // the level becomes 6, maxexp follows to 6 and exp resets to 0, and coins gain 5/2 + 5 = 7
        // (integer division on the old level).
        PlayerPrefs.SetInt("playerlevel", 5);
        PlayerPrefs.SetInt("maxexp", 5);
        PlayerPrefs.SetInt("exp", 3);
        FirstSceneController.instance.PlayerLevel();
        Assert.Equal((5, 4), (PlayerPrefs.GetInt("playerlevel"), PlayerPrefs.GetInt("exp")));
        FirstSceneController.instance.PlayerLevel();
        Assert.Equal((6, 6, 0), (PlayerPrefs.GetInt("playerlevel"), PlayerPrefs.GetInt("maxexp"), PlayerPrefs.GetInt("exp")));
        Assert.Equal(7, Config.SharedConfig.MyCoin);
    }

    [Fact]
    public void PlayerSliderMirrorsTheSavedLevel()
    {
        Game.OpenHub();
        // Set after start-up, so the slider is seen to follow the saved values on the next frame.
        PlayerPrefs.SetInt("exp", 2);
        PlayerPrefs.SetInt("maxexp", 4);
        PlayerPrefs.SetInt("playerlevel", 4);
        Host.Step();
        var slider = Game.Find<Slider>("PlayerSlider");
        Assert.Equal((2f, 4f, "4"), (slider.value, slider.maxValue, slider.GetComponentInChildren<Text>().text));
    }
}

public class HubButtonTests
{
    /// <summary>
    /// Looked up on each use, because every OpenHub or Home load rebuilds the hub and its Menu
    /// object.
    /// </summary>
    static ButtonEliminate Menu { get { return Game.Find<ButtonEliminate>("Menu"); } }

    /// <summary>
    /// Each button plays the Default click at once but waits: the scene is still Home at 0.25 s,
    /// and by 0.35 s the page has been logged and the scene loaded.
    /// </summary>
    [Theory]
    [InlineData("GoColorLines", "ColorLinesGame", "ColorLinesPlayground")]
    [InlineData("GoUnblock", "UnblockGame", "SelectWorld")]
    [InlineData("GoMoreGame", "MoreGame", "MoreGame")]
    [InlineData("GoPlumber", "Plumber", "PipeOut_HomeScene")]
    public void OpenGameLogsItsPageAndLoadsItsSceneAfterTheClick(string method, string page, string scene)
    {
        Game.OpenHub();
        // Invoked by name, so that one theory covers several public methods.
        typeof(ButtonEliminate).GetMethod(method).Invoke(Menu, null);
        Assert.Equal("Default", AudioSource.Played.Single().clip.name);
        Host.Run(0.25f);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Host.Run(0.1f);
        Assert.Contains("PageBegin " + page, Umeng.Analytics.Calls);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void UnblockLoadsKlotskisSceneByPathAndHexaTakesTheBareName()
    {
        Game.OpenHub();
        Menu.GoUnblock();
        Host.Run(0.35f);
        // Unblock's world scene is checked by its path, which tells it apart from the Hexa
        // SelectWorld that the hexaShape button loads by its bare name.
        Assert.Equal("Klotski/_Scenes/SelectWorld", SceneManager.GetActiveScene().path);
    }

    /// <summary>
    /// tetris and game1010 both open MainScene and differ only in gameMode, 1 or 2; popstar and
    /// hexaShape leave it at 0.
    /// </summary>
    [Theory]
    [InlineData("popstar", 0, "PopstarGame", "PopStar")]
    [InlineData("tetris", 1, "HexaEliminateGame", "MainScene")]
    [InlineData("game1010", 2, "Game1010", "MainScene")]
    [InlineData("hexaShape", 0, "HexShapeGame", "SelectWorld")]
    public void EliminatePanelButtonsOpenTheirGameAndShapes1010ModesShareMainScene(string button, int mode, string page, string scene)
    {
        Game.OpenHub();
        Menu.GoEliminate();
        Tap("EliminatePage", button);
        Host.Run(0.35f);
        Assert.Equal(mode, ButtonEliminate.gameMode);
        Assert.Contains("PageBegin " + page, Umeng.Analytics.Calls);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    static void Tap(string panel, string button)
    {
        GameObject.Find(panel).transform.Find(button).GetComponent<Button>().Click();
    }

    [Fact]
    public void EliminatePanelOpensUnderCanvasRelabelledAndScaledOnTallScreens()
    {
        Game.OpenHub(language: SystemLanguage.English);
        // Set after OpenHub, so the panel sees the tall 1080 × 2340 screen when it opens; it is
        // then scaled to 0.8 and shifted 10 to the left.
        Host.SetScreen(1080, 2340);
        Menu.GoEliminate();
        var panel = GameObject.Find("EliminatePage");
        Assert.Equal("Canvas", panel.transform.parent.name);
        Assert.Equal("Game1010", panel.transform.Find("game1010/Text").GetComponent<Text>().text);
        Assert.Equal(new Vector3(0.8f, 0.8f, 0.8f), panel.transform.localScale);
        Assert.Equal(new Vector3(-10, 0, 0), panel.transform.localPosition);

        // Close removes the panel after a delay, which is checked 0.25 s later.
        Tap("EliminatePage", "close");
        Host.Run(0.25f);
        Assert.Null(GameObject.Find("EliminatePage"));
    }

    /// <summary>
    /// Both pages log an event, open under Canvas at their own scale, and are gone one frame after
    /// close.
    /// </summary>
    [Theory]
    [InlineData("GoRegister", "RegisterPage", 1.2f)]
    [InlineData("GoStore", "StorePage", 0.9f)]
    public void RegisterAndStorePagesOpenAfterTheClickAndGoBackRemovesThem(string method, string page, float scale)
    {
        Game.OpenHub();
        typeof(ButtonEliminate).GetMethod(method).Invoke(Menu, null);
        Host.Run(0.35f);
        Assert.Contains("Event " + page, Umeng.Analytics.Calls);
        var panel = GameObject.Find(page);
        Assert.Equal(("Canvas", new Vector3(scale, scale, scale)), (panel.transform.parent.name, panel.transform.localScale));
        Tap(page, "close");
        Host.Step();
        Assert.Null(GameObject.Find(page));
    }

    /// <summary>
    /// Each locked game has a level need, a coin price and a PlayerPrefs key; the same key string
    /// names the game in the prompt text.
    /// </summary>
    [Theory]
    [InlineData("GoSudoku", "数独", 40, 650, "Sudoku")]
    [InlineData("GoDrawLine", "连线", 10, 250, "Missions")]
    [InlineData("GoUnrollBall", "滚球", 20, 300, "SelectWorldball")]
    [InlineData("GoFillBlocks", "填方块", 30, 400, "startScene")]
    [InlineData("GoOneLine", "一笔画", 35, 500, "LevelSelection")]
    public void LockedGameOffersTheUnlockThenOpensOnceBought(string method, string key, int level, int count, string scene)
    {
        Game.OpenHub();
        // One level short of the need, so the unlock prompt appears instead of the scene.
        PlayerPrefs.SetInt("playerlevel", level - 1);
        typeof(ButtonEliminate).GetMethod(method).Invoke(Menu, null);
        Host.Step();
        var panel = GameObject.Find("UnLockGame");
        Assert.Equal("需要" + level + "级或花费" + count + "金币才能解锁" + key, panel.transform.Find("Text").GetComponent<Text>().text);

        // Exactly the price: buying leaves 0 coins, stores 1 under the game's key, shows the
        // success text and hides the buy button.
        Config.SharedConfig.MyCoin = count;
        Tap("UnLockGame", "buy");
        Assert.Equal((0, 1), (Config.SharedConfig.MyCoin, PlayerPrefs.GetInt(key)));
        Assert.Equal("解锁成功", panel.transform.Find("Text").GetComponent<Text>().text);
        Assert.False(panel.transform.Find("buy").gameObject.activeSelf);
        // The panel closes itself about a second after a successful purchase.
        Host.Run(1.05f);
        Assert.Null(GameObject.Find("UnLockGame"));

        // With the key stored, the same button now loads the game's scene.
        typeof(ButtonEliminate).GetMethod(method).Invoke(Menu, null);
        Host.Run(0.35f);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void UnlockWithoutEnoughCoinsSaysSoAndKeepsTheLock()
    {
        Game.OpenHub();
        Menu.GoDrawLine();
        Host.Step();
        // One coin below the 250 price: the purchase is refused, coins and key stay unchanged, and
        // close still removes the panel.
        Config.SharedConfig.MyCoin = 249;
        var panel = GameObject.Find("UnLockGame");
        Tap("UnLockGame", "buy");
        Assert.Equal("金币不足", panel.transform.Find("Text").GetComponent<Text>().text);
        Assert.Equal((249, 0), (Config.SharedConfig.MyCoin, PlayerPrefs.GetInt("连线")));
        Tap("UnLockGame", "close");
        Host.Step();
        Assert.Null(GameObject.Find("UnLockGame"));
    }

    [Fact]
    public void PlayerLevelOrAllUnlockOpensALockedGame()
    {
        Game.OpenHub();
        // Level 10 meets the draw-line need without buying.
        PlayerPrefs.SetInt("playerlevel", 10);
        Menu.GoDrawLine();
        Host.Run(0.35f);
        Assert.Equal("Missions", SceneManager.GetActiveScene().name);

        // A second OpenHub starts over as a new install; AllUnLock opens the one-line game with
        // its level need unmet, and it enters in the play-screen mode.
        Game.OpenHub(saved: () => PlayerPrefs.SetInt("AllUnLock", 1));
        Menu.GoOneLine();
        Host.Run(0.35f);
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
        Assert.Equal(OneLine.UIController.UIMODE.OPENPLAYSCREEN, OneLine.UIController.mode);
    }

    [Fact]
    public void DebugDropsTheLevelNeededToOne()
    {
        // IsDebug lowers the need to level 1, which a new install already has.
        Game.OpenHub(saved: () => PlayerPrefs.SetInt("IsDebug", 1));
        Menu.GoSudoku();
        Host.Run(0.35f);
        Assert.Equal("Sudoku", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DrawLineStopsTheHubMusicAndUnrollBallStartsTheStarMode()
    {
        Game.OpenHub(saved: () => PlayerPrefs.SetInt("AllUnLock", 1));
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        // Started by hand, so that stopping it can be observed.
        music.Play();
        Menu.GoDrawLine();
        Host.Run(0.35f);
        Assert.False(music.isPlaying);

        SceneManager.LoadScene("Home");
        Host.Step();
        Menu.GoUnrollBall();
        Host.Run(0.35f);
        Assert.Equal("Star", UnrollBall.Prefs.currentMode);
    }

    [Fact]
    public void PushSquareLoadsOnceThenOffersARestart()
    {
        // The first entry in a run loads the scene by its path.
        Game.OpenHub();
        Menu.GoPushSquare();
        Host.Run(0.35f);
        Assert.Equal("PushSquares/PushTheSquares_Scene", SceneManager.GetActiveScene().path);

        SceneManager.LoadScene("Home");
        Host.Step();
        // A second entry in the same run stays on Home and offers a restart popup; its button
        // makes a single doRestart Java call with 200 on the current activity.
        Menu.GoPushSquare();
        Host.Run(0.35f);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal("限时活动", MobileNativePopups.Open.Single().title);
        MobileNativePopups.Press("重启");
        var call = AndroidJavaObject.Calls.Single();
        Assert.Equal(("com.unity3d.player.UnityPlayer.currentActivity", "doRestart", 200), (call.target, call.method, (int)call.args[0]));
    }

    [Fact]
    public void UnknownGameSaysItIsComingSoon()
    {
        Game.OpenHub();
        // The unknown button opens a one-button popup at once, with no delay.
        Menu.GoUnknow();
        Assert.Equal(("一笔画游戏", "好的"), (MobileNativePopups.Open.Single().title, MobileNativePopups.Open.Single().buttons.Single()));
    }
}

public class HubRewardTests
{
    static ButtonOnline Online { get { return Game.Find<ButtonOnline>("BtnOnline"); } }

    [Fact]
    public void CountdownShowsTheTimeLeftToTheNextReward()
    {
        Game.OpenHub();
        // Saved 3 minutes against the 5-minute target from Reset leaves about 2 minutes; the
        // pattern accepts 1 or 2 to allow for time counted in this session.
        PlayerPrefs.SetString("saveOnlineTime", "00:03:00");
        Host.Step();
        Assert.Matches(@"^00:0[12]:\d\d$", Game.Find<Text>("TimeText").text);
        // Past the 5-minute target, the countdown stops at zero.
        PlayerPrefs.SetString("saveOnlineTime", "00:07:00");
        Host.Step();
        Assert.Equal("00:00:00", Game.Find<Text>("TimeText").text);

        // Started yesterday at 23:58 and still playing after midnight.
        PlayerPrefs.SetString("saveOnlineTime", "00:00:00");
        // The session start is set two minutes before midnight; the shown time must still parse
        // and fall within 0 to 3 minutes.
        PlayerPrefs.SetString("OnlineTime", DateTime.Today.AddMinutes(-2).ToString("yyyy-MM-dd HH:mm:ss"));
        Host.Step();
        Assert.InRange(TimeSpan.Parse(Game.Find<Text>("TimeText").text), TimeSpan.Zero, TimeSpan.FromMinutes(3));
    }

    [Fact]
    public void ThreeClaimsInOrderThenAllClaimed()
    {
        Game.OpenHub();
        // Each tuple holds the online time, the button label after the claim and the running coin
        // total: 5, 5 + 10 = 15, 15 + 20 = 35.
        var claims = new[] { ("00:05:00", "+5", 5), ("00:20:00", "+10", 15), ("01:00:00", "+20", 35) };
        foreach (var (online, label, coins) in claims)
        {
            PlayerPrefs.SetString("saveOnlineTime", online);
            Host.Step();
            Online.OnOnlineBtn();
            Assert.Equal((label, coins), (Online.GetComponentInChildren<Text>().text, Config.SharedConfig.MyCoin));
        }
        // Each claim fires the open trigger once and clears its reward flag to 0.
        Assert.Equal(3, Animator.Calls.Count(c => c.call == "trigger open"));
        Assert.Equal(new[] { 0, 0, 0 }, new[] { "reward1", "reward2", "reward3" }.Select(k => PlayerPrefs.GetInt(k)));

        // A fourth claim only shows the all-claimed popup.
        Online.OnOnlineBtn();
        Assert.Equal("所有奖励已领取完毕，请明天再来!!", MobileNativePopups.Open.Single().message);
    }

    [Fact]
    public void ClaimBeforeTheTimeSaysNotLongEnough()
    {
        Game.OpenHub();
        // With no saved time, the first reward is not yet due, so no coins are paid.
        Host.Step();
        Online.OnOnlineBtn();
        Assert.Equal("游戏在线时长不足，请继续努力!!", MobileNativePopups.Open.Single().message);
        Assert.Equal(0, Config.SharedConfig.MyCoin);
    }

    [Fact]
    public void RewardsComeBackOnANewDayOnly()
    {
        string today = DateTime.Now.ToString("yyyyMMdd");
        // On the same day, the saved online time is kept and reward1 is not set back to 1.
        Game.OpenHub(saved: () => { PlayerPrefs.SetString("OnlineDate", today); PlayerPrefs.SetString("saveOnlineTime", "00:09:00"); });
        Assert.Equal((0, "00:09:00"), (PlayerPrefs.GetInt("reward1"), PlayerPrefs.GetString("saveOnlineTime")));

        // An old date counts as a new day: rewards return (reward3 is 1), the time resets to zero
        // and the date becomes today.
        Game.OpenHub(saved: () => { PlayerPrefs.SetString("OnlineDate", "20000101"); PlayerPrefs.SetString("saveOnlineTime", "00:09:00"); });
        Assert.Equal((1, "00:00:00", today), (PlayerPrefs.GetInt("reward3"), PlayerPrefs.GetString("saveOnlineTime"), PlayerPrefs.GetString("OnlineDate")));
    }
}

public class HubRateAndPurchaseTests
{
    static GameRate OpenRate()
    {
        Game.OpenHub(language: SystemLanguage.English);
        // The prompt comes from its resource prefab; BgEn is supplied so that the English
        // background can be checked.
        var rate = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/RateIt"));
        rate.name = "RateIt";
        rate.GetComponent<GameRate>().BgEn = new Sprite { name = "BgEn" };
        Host.Step();
        return rate.GetComponent<GameRate>();
    }

    [Fact]
    public void GoodRateRecordsTheRatingPaysAndClosesThePrompt()
    {
        var rate = OpenRate();
        Assert.Equal("Ok", rate.transform.Find("Bg/Yes/YesLabel").GetComponent<Text>().text);
        Assert.Equal("BgEn", rate.transform.Find("Bg").GetComponent<Image>().sprite.name);

        // Yes marks the game as rated in config and prefs, stores the rating time, pays 500 coins
        // and makes one GoRate Java call with 1.
        rate.transform.Find("Bg/Yes").GetComponent<Button>().Click();
        Assert.True(Config.SharedConfig.Rated);
        Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
        // RateDate is counted in whole minutes, so the lower bound allows one minute for rounding.
        Assert.InRange(PlayerPrefs.GetInt("RateDate"), (int)(DateTime.Now - new DateTime(2017, 1, 1)).TotalMinutes - 1, int.MaxValue);
        Assert.Equal(500, Config.SharedConfig.MyCoin);
        Assert.Equal(("GoRate", 1), (AndroidJavaObject.Calls.Single().method, (int)AndroidJavaObject.Calls.Single().args[0]));
        // The prompt is still there at 0.4 s and gone by 0.6 s.
        Host.Run(0.4f);
        Assert.NotNull(GameObject.Find("RateIt"));
        Host.Run(0.2f);
        Assert.Null(GameObject.Find("RateIt"));
    }

    [Fact]
    public void CancelClosesThePromptWithoutRating()
    {
        var rate = OpenRate();
        rate.transform.Find("Bg/No").GetComponent<Button>().Click();
        Host.Run(0.6f);
        Assert.Null(GameObject.Find("RateIt"));
        Assert.False(Config.SharedConfig.Rated);
    }

    /// <summary>
    /// Only the four pack sizes credit coins, and 1000 credits nothing; the analytics line logs
    /// pack/100 twice, as in 888 giving 8 and 1000 giving 10.
    /// </summary>
    [Theory]
    [InlineData(888, 888)]
    [InlineData(3888, 3888)]
    [InlineData(8888, 8888)]
    [InlineData(28888, 28888)]
    [InlineData(1000, 0)]
    public void BoughtCoinPackCreditsOnlyTheFourPackSizes(int pack, int credited)
    {
        Game.Reset();
        Config.SharedConfig.MyCoin = 10;
        // The pack size is set on a GamePlay object before UpdateCoin runs.
        new GameObject("GamePlay").AddComponent<PopStarGamePlay>().coin2buy = pack;
        var add = new GameObject("Store").AddComponent<AddCoin>();
        add.myCoin = add.gameObject.AddComponent<UILabel>();
        add.UpdateCoin("paid");
        Assert.Equal(10 + credited, Config.SharedConfig.MyCoin);
        Assert.Equal((10 + credited).ToString(), add.myCoin.text);
        Assert.Contains("Buy 金币 " + pack / 100 + " " + pack / 100, Umeng.Analytics.Calls);
    }
}

public class ConfigTests
{
    [Fact]
    public void LoadAllRestoresSavedValuesAndSeedsMissingKeys()
    {
        Game.Reset();
        // The three saved keys are restored; the unsaved AudioOn, IsChinese and FirstRegisterDate
        // are written with defaults, the date as today in yyyyMMdd form.
        PlayerPrefs.SetInt("Rated", 1);
        PlayerPrefs.SetInt("CurrentLevel", 7);
        PlayerPrefs.SetInt("MusicOn", 0);
        var config = new Config();
        config.LoadAll();
        Assert.True(config.IsLoaded());
        Assert.Equal((true, 7, false), (config.Rated, config.CurrentLevel, config.MusicOn));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("AudioOn"), PlayerPrefs.GetInt("IsChinese")));
        Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), PlayerPrefs.GetString("FirstRegisterDate"));
        Assert.Equal(popStar.GameMode.OnetClassic, config.Mode);
    }

    /// <summary>
    /// AdStatus is set to 2 each time; the getter gives 0 for the first two channels and the stored
    /// 2 for the third.
    /// </summary>
    [Theory]
    [InlineData("oppo", 0)]
    [InlineData("meizu", 0)]
    [InlineData("lenovo", 2)]
    public void AdStatusReadsZeroForTheListedChannels(string channel, int expected)
    {
        Game.Reset();
        Config.SharedConfig.ChannelString = channel;
        Config.SharedConfig.AdStatus = 2;
        Assert.Equal(expected, Config.SharedConfig.AdStatus);
    }

    /// <summary>
    /// 1536 × 2048 (3:4) counts as a pad, 1080 × 1920 (9:16) as neither, and the taller 1080 × 2340
    /// as full screen.
    /// </summary>
    [Theory]
    [InlineData(1536, 2048, true, false)]
    [InlineData(1080, 1920, false, false)]
    [InlineData(1080, 2340, false, true)]
    public void ScreenShapeSetsPadAndFullScreenFlags(int width, int height, bool pad, bool full)
    {
        Game.Reset();
        Host.SetScreen(width, height);
        Config.SharedConfig.LoadAll();
        Assert.Equal((pad, full), (Config.SharedConfig.isPad, Config.SharedConfig.isFullScreen));
    }
}
