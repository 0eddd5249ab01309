/*
 * Tests for the Unroll Ball scenes, run on a simulated host. Open registers builders that lay out
 * the world list, the level list and the game scene, then loads the named scene and steps the host
 * once. Each test passes a callback that writes saved state, such as prefs, screen size or
 * language, to run inside Game.OpenHub before the scene loads. It then checks layout, Prefs and
 * created objects, sometimes after advancing host time with Host.Run. Play wraps Open for the game
 * scene and fixes the mode, world and level first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnrollBall;
using UnrollBall.Bravivio;
using Xunit;

public class UnrollBallTests
{
    /// <summary>The hub first (for the player level), then an Unroll Ball scene as the host holds it.</summary>
    static void Open(string scene, System.Action saved = null)
    {
        Game.OpenHub(saved: saved);
        // Four world items are spaced 300 apart by sibling index, and the world-list test expects
        // them to come back to exactly these positions after sliding in.
        Host.Scenes["SelectWorldball"] = () =>
        {
            var canvas = new GameObject("Canvas");
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
            var content = Game.Child(canvas, "Content");
            foreach (var name in new[] { "World_Item", "World_Item1", "World_Item2", "World_Item3" })
            {
                var item = Game.Child(content, name);
                item.transform.localPosition = new Vector3(0, -300 * item.transform.GetSiblingIndex(), 0);
                Game.Child(item, "WorldName").AddComponent<Text>();
                var worldItem = item.AddComponent<WorldItem>();
                worldItem.lockObject = Game.Child(item, "Lock");
                worldItem.progressText = Game.Child(item, "Progress").AddComponent<Text>();
            }
            var controller = new GameObject("WorldController");
            // The object is kept inactive while components are added, so the fields below are set
            // before Unity runs Awake and OnEnable on reactivation. Without this, the controller
            // would start with empty references.
            controller.SetActive(false);
            var world = controller.AddComponent<WorldController>();
            world.rootCanvas = (RectTransform)canvas.transform;
            world.scrollContent = content.transform;
            controller.SetActive(true);
        };
        Host.Scenes["SelectLevel"] = () =>
        {
            var view = new GameObject("Scroll View");
            ((RectTransform)view.transform).sizeDelta = new Vector2(1000, 600);
            var content = Game.Child(view, "Content");
            ((RectTransform)content.transform).sizeDelta = new Vector2(1000, 1500);
            // There are ten levels, 150 apart, in a 600-high view. The scroll test's expected
            // offsets follow 150 × level − 300 (for level 6, 900 − 300 = 600). The result is
            // clamped at 0 for level 0 and capped at level 9, which gives 1050 for level 50.
            for (int i = 0; i < 10; i++) Game.Child(content, "Level" + i).transform.localPosition = new Vector3(0, -150 * i, 0);
            var controller = new GameObject("SelectLevel");
            controller.SetActive(false);
            var select = controller.AddComponent<SelectLevelControler>();
            select.scrollRect = (RectTransform)view.transform;
            select.scrollContent = (RectTransform)content.transform;
            controller.SetActive(true);
        };
        Host.Scenes["Game"] = () =>
        {
            // This object is tagged "ddol" only so the board test can assert that nothing with
            // that tag survives opening the game scene.
            new GameObject("Hub leftovers") { tag = "ddol" };
            new GameObject("Canvas");
            var header = new GameObject("Header");
            for (int i = 0; i < 6; i++) Game.Child(header, "H" + i);
            // The header gets six children, and the fifth (index 4) gets three more, so the header
            // layout finds the hierarchy it walks.
            for (int i = 0; i < 3; i++) Game.Child(header.transform.GetChild(4).gameObject, "H4." + i);
            new GameObject("Sound").AddComponent<Sound>();
            new GameObject("Music").AddComponent<Music>();
            var utils = new GameObject("MonoUtils").AddComponent<MonoUtils>();
            utils.tilePrefab = Resources.Load<Tile>("UnrollBall/Tile");
            utils.tileSprites = Enumerable.Range(0, 10).Select(i => new Sprite { name = "tile" + i }).ToArray();
            new GameObject("Board").AddComponent<Board>();
            new GameObject("Dialogs").AddComponent<DialogController>();
            new GameObject("MainController").AddComponent<MainController>();
            var mode = new GameObject("Mode");
            mode.SetActive(false);
            mode.AddComponent<ModeText>().modetext = Game.Child(mode, "Text").AddComponent<Text>();
            mode.SetActive(true);
        };
        SceneManager.LoadScene(scene);
        Host.Step();
    }

    /// <summary>
    /// Used as a saved callback wherever a test needs ads enabled. Both prefs are written before
    /// the scene loads.
    /// </summary>
    static void AdsOn() { PlayerPrefs.SetInt("AdStatus", 2); PlayerPrefs.SetString("FirstRegisterDate", "20000101"); }

    [Fact]
    public void WorldListNamesSlidesInShowsProgressAndTheBanner()
    {
        Open("SelectWorldball", () =>
        {
            // This sets English and a specific install identifier; the next test leaves both unset
            // and expects no banner and empty names.
            Host.Language = SystemLanguage.English; Host.Identifier = "com.hub.lenovo"; AdsOn();
            Prefs.currentMode = "Star";
            // Eight unlocked levels in world 0 and three in world 1, with worlds 2 and 3 still
            // locked, give the expected 8/8, 3/8, 0/8, 0/8 progress and lock states.
            PlayerPrefs.SetInt("unlocked_level_Star_0", 8);
            Prefs.UnlockWorld("Star", 1);
            PlayerPrefs.SetInt("unlocked_level_Star_1", 3);
        });
        Assert.Equal("Master", GameObject.Find("World_Item3").transform.Find("WorldName").GetComponent<Text>().text);
        Assert.Contains("InitBanner", AdsManager.Calls);
        var items = GameObject.Find("Content").transform.Cast<Transform>().ToList();
        Assert.All(items, t => Assert.Equal(1080, t.localPosition.x));

        // At 0.2 s the slide-in is staggered: the first item has moved further than the second,
        // and the fourth has not left x = 1080. By 0.7 s all items are back in place.
        Host.Run(0.2f);
        Assert.True(items[0].localPosition.x < items[1].localPosition.x && items[1].localPosition.x < 1080);
        Assert.Equal(1080, items[3].localPosition.x);
        Host.Run(0.5f);
        Assert.All(items, t => Assert.Equal(new Vector3(0, -300 * t.GetSiblingIndex(), 0), t.localPosition));
        var worlds = items.Select(t => t.GetComponent<WorldItem>()).ToList();
        Assert.Equal(new[] { false, false, true, true }, worlds.Select(w => w.lockObject.activeSelf));
        Assert.Equal(new[] { "8/8", "3/8", "0/8", "0/8" }, worlds.Select(w => w.progressText.text));
    }

    [Fact]
    public void HuaweiInstallShowsNoBannerAndKeepsChineseNames()
    {
        Open("SelectWorldball", AdsOn);
        Assert.DoesNotContain("InitBanner", AdsManager.Calls);
        Assert.Equal("", GameObject.Find("World_Item").transform.Find("WorldName").GetComponent<Text>().text);
    }

    [Theory]
    [InlineData(6, 600f)]
    [InlineData(0, 0f)]
    [InlineData(50, 1050f)]
    public void LevelListScrollsTheUnlockedLevelToTheMiddle(int unlocked, float y)
    {
        // The level is written under this exact key before the scene reads it. A second Step lets
        // the list apply its scroll position.
        Open("SelectLevel", () => PlayerPrefs.SetInt("unlocked_level_" + "_0", unlocked));
        Host.Step();
        Assert.Equal(y, GameObject.Find("Content").transform.localPosition.y);
    }

    [Fact]
    public void LevelListShrinksOnTallScreens()
    {
        Open("SelectLevel", () => Host.SetScreen(1080, 2340));
        Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f), GameObject.Find("Scroll View").transform.localScale);
    }

    static void Play(int world, int level, System.Action saved = null)
    {
        Open("Game", () =>
        {
            Prefs.currentMode = "Star"; Prefs.currentWorld = world; Prefs.currentLevel = level;
            saved?.Invoke();
        });
    }

    [Fact]
    public void StartingALevelBuildsItsBoardAndSavesTheContinuePoint()
    {
        Play(2, 1, () => PlayerPrefs.SetInt("MusicOn", 0));
        var level = Utils.GetLevel("Star", 2, 1);
        var tiles = Object.FindObjectsOfType<Tile>();
        Assert.Equal(level.maps.Count(m => m.type != 0), tiles.Length);
        var start = tiles.Single(t => t.data.type == 1);
        // The start tile (type 1) must be at row 0, column 0, placed at (-2, 2, 0), and use the
        // sprite named tile1.
        Assert.Equal((0, 0, new Vector3(-2, 2, 0), "tile1"), (start.row, start.col, start.transform.localPosition, start.GetComponent<SpriteRenderer>().sprite.name));
        Assert.Equal(("Star", 2, 1), (Prefs.continuePlayMode, Prefs.continuePlayWorld, Prefs.continuePlayLevel));
        Assert.Null(GameObject.FindGameObjectWithTag("ddol"));
        Assert.False(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
        // No language is set in this callback, and the mode label is expected to be this Chinese
        // text.
        Assert.Equal("高级", GameObject.Find("Mode").GetComponentInChildren<Text>().text);
    }

    [Theory]
    [InlineData(800, 1280, -231f)]
    [InlineData(1080, 2160, -181f)]
    [InlineData(1080, 2340, -170f)]
    [InlineData(1080, 1920, 0f)]
    public void HeaderFitsTheScreenShapes(int width, int height, float x)
    {
        // Only the 1080 × 1920 screen leaves the first header child at x = 0. The other shapes
        // expect the fixed offsets given in the data.
        Play(0, 0, () => Host.SetScreen(width, height));
        Assert.Equal(x, ((RectTransform)GameObject.Find("Header").transform.GetChild(0)).anchoredPosition.x);
    }

    [Fact]
    public void RatingIsAskedOnlyPastLevelFiveWhenNotRatedOrAskedToBuy()
    {
        // This picks the first seed whose first draw from 0 to 99 is below 10. The same seed is
        // reset before each Play, so the three runs differ only in level and saved prefs.
        int seed = Enumerable.Range(0, 1000).First(s => new System.Random(s).Next(0, 100) < 10);
        Random.InitState(seed);
        Play(0, 6, AdsOn);
        Assert.Equal("Canvas", GameObject.Find("RateIt").transform.parent.name);
        Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);

        Random.InitState(seed);
        // Level 5, and level 6 with Rated set, must not create the dialog.
        Play(0, 5);
        Assert.Null(GameObject.Find("RateIt"));
        Random.InitState(seed);
        Play(0, 6, () => PlayerPrefs.SetInt("Rated", 1));
        Assert.Null(GameObject.Find("RateIt"));
    }

    [Fact]
    public void CompletingTheHighestLevelUnlocksTheNextAndRaisesThePlayer()
    {
        // With level 1 as the highest unlocked, completing it gives one success, unlocks level 2,
        // sets the player level to 2 and moves the continue point to (0, 2).
        Play(0, 1, () => PlayerPrefs.SetInt("unlocked_level_Star_0", 1));
        MainController.instance.OnComplete();
        Assert.Equal((1, 2, 2), (popStar.Config.SharedConfig.SuccessCount, Prefs.unlockedLevel, PlayerPrefs.GetInt("playerlevel")));
        Assert.Equal((0, 2), (Prefs.continuePlayWorld, Prefs.continuePlayLevel));

        // Replaying the lower level 0 still counts a success, but leaves the unlocked level and
        // player level at 2.
        Prefs.currentLevel = 0;
        MainController.instance.OnComplete();
        Assert.Equal((2, 2, 2), (popStar.Config.SharedConfig.SuccessCount, Prefs.unlockedLevel, PlayerPrefs.GetInt("playerlevel")));
    }

    [Fact]
    public void CompletingTheLastLevelOpensTheNextWorld()
    {
        // Level 7 is the last of eight in world 1, so completing it unlocks world 2 and moves the
        // continue point to its first level.
        Play(1, 7, () => PlayerPrefs.SetInt("unlocked_level_Star_1", 7));
        Assert.False(Prefs.IsWorldUnlocked("Star", 2));
        MainController.instance.OnComplete();
        Assert.True(Prefs.IsWorldUnlocked("Star", 2));
        Assert.Equal((2, 0), (Prefs.continuePlayWorld, Prefs.continuePlayLevel));
    }

    [Fact]
    public void BallAtTheGoalShowsTheWinDialogHalfASecondLater()
    {
        Play(0, 0);
        MainController.instance.OnBallToGoal();
        // Checking at 0.45 s and again at 0.55 s brackets the half-second delay before the win
        // dialog appears under Dialogs along with the Win sound.
        Host.Run(0.45f);
        Assert.Null(GameObject.Find("Win(Clone)"));
        Host.Run(0.1f);
        Assert.Equal("Dialogs", GameObject.Find("Win(Clone)").transform.parent.name);
        Assert.Equal("Win", AudioSource.Played.Last().clip.name);
    }
}
