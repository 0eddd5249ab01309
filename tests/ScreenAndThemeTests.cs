/*
 * Checks the smaller scene helpers in the test host: screen fitting of cameras, covers and UI
 * positions for several screen sizes, theme colour handlers driven by a ThemeManager and its saved
 * choice, and single-purpose components from the DrawLines namespace and elsewhere. Each test
 * starts with Game.Reset, directly or through a helper. It then builds the objects it needs, often
 * inactive until their fields are set so that start-up code sees the wiring. Finally it advances
 * frames with Host.Step or seconds with Host.Run before asserting.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DrawLines;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreenFittingTests
{
    /// <summary>
    /// Sets the screen before the scene opens so AdaptationScreen fits to it on start. The seven
    /// transforms are assigned by public field name, and the test reads them back after one frame.
    /// </summary>
    static AdaptationScreen OpenAdaptation(string scene, int width, int height)
    {
        Game.Reset();
        Host.SetScreen(width, height);
        AdaptationScreen screen = null;
        Host.Scenes[scene] = () =>
        {
            var go = new GameObject("Adaptation");
            screen = go.AddComponent<AdaptationScreen>();
            screen.mainCam = new GameObject("Main Camera").AddComponent<Camera>();
            screen.uiCam = new GameObject("UI Camera").AddComponent<Camera>();
            foreach (var f in new[] { "bestRecordBG", "dangqiandefenText", "ScoreText", "zuigaofenText", "BestScoreTex", "btnPause", "btnUndo" })
                typeof(AdaptationScreen).GetField(f).SetValue(screen, new GameObject(f).transform);
        };
        SceneManager.Open(scene);
        Host.Step();
        return screen;
    }

    /// <summary>
    /// The width-to-height ratio picks the band: 0.625 gives 3.8, 0.5625 gives 4.3, 0.5 gives 4.7,
    /// about 0.46 gives 4.9, and 0.75 gives 5.
    /// </summary>
    [Theory]
    [InlineData(1200, 1920, 3.8f)]
    [InlineData(1080, 1920, 4.3f)]
    [InlineData(1080, 2160, 4.7f)]
    [InlineData(1080, 2340, 4.9f)]
    [InlineData(1536, 2048, 5f)]
    public void MainMenuSizesTheCameraByTheScreenBand(int width, int height, float size)
    {
        var screen = OpenAdaptation("colorLinesMainMenu", width, height);
        Assert.Equal(size, screen.mainCam.orthographicSize);
    }

    [Fact]
    public void PlaygroundPlacesScoresAndButtonsOnlyInTheirBands()
    {
        var screen = OpenAdaptation("ColorLinesPlayground", 1080, 1920);
        // At 1080 by 1920 the scores are placed but the pause button stays at the origin; the
        // taller 1080 by 2340 screen also moves the record background and the buttons.
        Assert.Equal((4.25f, 4.253443f), (screen.mainCam.orthographicSize, screen.uiCam.orthographicSize));
        Assert.Equal(new Vector3(186, 1500, 0), screen.ScoreText.localPosition);
        Assert.Equal(Vector3.zero, screen.btnPause.localPosition);

        screen = OpenAdaptation("ColorLinesPlayground", 1080, 2340);
        Assert.Equal(4.9f, screen.uiCam.orthographicSize);
        Assert.Equal(new Vector3(0, 5.45f, 0), screen.bestRecordBG.localPosition);
        Assert.Equal(new Vector3(-1.65f, 6.28f, 0), screen.btnPause.localPosition);
    }

    [Fact]
    public void OtherScenesKeepTheirLayout()
    {
        // A scene without a layout of its own keeps a size of 5, even on a tall screen.
        var screen = OpenAdaptation("Home", 1080, 2340);
        Assert.Equal(5f, screen.mainCam.orthographicSize);
    }

    [Fact]
    public void CopyCameraFollowsItsTargetWhileCopySizeIsOn()
    {
        Game.Reset();
        var target = new GameObject("Main").AddComponent<Camera>();
        var copy = new GameObject("Copy").AddComponent<Camera>().gameObject.AddComponent<CopyCamera>();
        // The copy takes the target's size only while copySize is true; after it is cleared, the
        // size stays 7.
        copy.target = target;
        copy.copySize = true;
        target.orthographicSize = 7;
        Host.Step();
        Assert.Equal(7, copy.GetComponent<Camera>().orthographicSize);
        copy.copySize = false;
        target.orthographicSize = 3;
        Host.Step();
        Assert.Equal(7, copy.GetComponent<Camera>().orthographicSize);
    }

    [Fact]
    public void CoversFillTheGapWhereTheDesignExceedsTheScreen()
    {
        Game.Reset();
        Host.SetScreen(1080, 2340);
        Cover cover = null;
        Host.Scenes["Home"] = () =>
        {
            // A UI camera of size 4.8 shows 9.6 units of height. The expected widths take 200
            // pixels a unit: at 1080 by 2400 the view is 9.6 × 1080 / 2400 = 4.32 units, or 864
            // pixels, leaving (1080 − 864) / 2 = 108 on each side.
            var cam = new GameObject("UICamera", typeof(Camera));
            cam.GetComponent<Camera>().orthographicSize = 4.8f;
            cam.AddComponent<UICamera>();
            var go = new GameObject("Cover");
            go.SetActive(false);
            cover = go.AddComponent<Cover>();
            cover.left = Side(go, "left"); cover.right = Side(go, "right"); cover.above = Side(go, "above"); cover.below = Side(go, "below");
            go.SetActive(true);
            // Both objects survive scene loads, so the same cover is checked after Home is
            // reloaded.
            Object.DontDestroyOnLoad(cam);
            Object.DontDestroyOnLoad(go);
        };
        SceneManager.Open("Home");
        Host.Step();
        // On a tall portrait screen the side covers show and the top one stays hidden.
        Assert.True(cover.left.gameObject.activeSelf && cover.right.gameObject.activeSelf);
        Assert.False(cover.above.gameObject.activeSelf);
        Assert.Equal((1080 - 9.6f * 1080 / 2340 * 200) / 2, cover.left.sizeDelta.x, 3);
        Assert.Equal(400, cover.above.sizeDelta.y);

        // Zeroing the left width first shows that the next frame recomputes it after the screen
        // size changes.
        cover.left.sizeDelta = Vector2.zero;
        Host.SetScreen(1080, 2400);
        Host.Step();
        Assert.Equal(108, cover.left.sizeDelta.x, 3);
        Assert.Equal(108, cover.right.sizeDelta.x, 3);

        // In landscape the side covers hide, and the expected sizes are 400 wide and 800 high.
        Host.SetScreen(2340, 1080);
        Host.Step();
        Assert.False(cover.left.gameObject.activeSelf);
        Assert.Equal((400f, 800f), (cover.left.sizeDelta.x, cover.above.sizeDelta.y));

        // An oversized width followed by a reload with an empty builder: the expected 400 shows
        // the cover resizes on scene load.
        cover.left.sizeDelta = new Vector2(5000, 0);
        Host.Scenes["Home"] = () => { };
        SceneManager.LoadScene("Home");
        Host.Step();
        Assert.Equal(400, cover.left.sizeDelta.x);
    }

    /// <summary>
    /// Children start zero-sized, so any size asserted later comes from Cover.
    /// </summary>
    static RectTransform Side(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        ((RectTransform)go.transform).sizeDelta = Vector2.zero;
        return (RectTransform)go.transform;
    }
}

public class ThemeTests
{
    /// <summary>
    /// Index 0 of each handler's list is the dark colour and index 1 the light one.
    /// </summary>
    static readonly Color dark = Color.black, light = Color.white;

    static (Camera, Image, Text) BuildThemed(bool savedDark)
    {
        Game.Reset();
        // A stored 0 reads as the dark theme; with nothing stored, the test expects light.
        if (savedDark) PlayerPrefs.SetInt("isDarkTheme", 0);
        new GameObject("ThemeManager").AddComponent<ThemeManager>();
        var colors = new List<Color> { dark, light };
        var cam = Themed<ThemeCameraHandler>("Camera", h => h.ThemeColors = colors);
        var image = Themed<ThemeSpriteHandler>("Sprite", h => h.ThemeColors = colors);
        var text = Themed<ThemeTextHandler>("Text", h => h.ThemeColors = colors);
        return (cam.GetComponent<Camera>(), image.GetComponent<Image>(), text.GetComponent<Text>());
    }

    /// <summary>
    /// Builds the object inactive, wires the handler's colours, then activates it, so the handler's
    /// start-up code already sees its list.
    /// </summary>
    static T Themed<T>(string name, System.Action<T> wire) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        go.SetActive(false);
        var h = go.AddComponent<T>();
        wire(h);
        go.SetActive(true);
        return h;
    }

    [Fact]
    public void HandlersFollowTheSavedChoiceAtStartAndEverySwitch()
    {
        var (cam, image, text) = BuildThemed(savedDark: true);
        Assert.True(ThemeManager.instance.isDarkTheme);
        Assert.Equal((dark, dark, dark), (cam.backgroundColor, image.color, text.color));

        // Switching stores 1 and repaints every active handler in the light colour.
        ThemeManager.instance.SwitchTheme();
        Assert.Equal(1, PlayerPrefs.GetInt("isDarkTheme"));
        Assert.Equal((light, light, light), (cam.backgroundColor, image.color, text.color));
    }

    [Fact]
    public void ADisabledSpriteCatchesUpWhenEnabledAgain()
    {
        var (_, image, text) = BuildThemed(savedDark: false);
        Assert.Equal(light, image.color);
        // A handler on an inactive object misses the switch; it applies the current theme when it
        // is enabled again.
        image.gameObject.SetActive(false);
        ThemeManager.instance.SwitchTheme();
        Assert.Equal(light, image.color);
        image.gameObject.SetActive(true);
        Assert.Equal((dark, dark), (image.color, text.color));
    }
}

public class SceneHelperTests
{
    [Fact]
    public void GameBlockColorsKeepsTheFirstInstance()
    {
        Game.Reset();
        var first = new GameObject("Colors").AddComponent<GameBlockColors>();
        var second = new GameObject("Colors2").AddComponent<GameBlockColors>();
        // After one frame the second instance's object is destroyed; Unity's bool conversion of a
        // destroyed object gives false.
        Host.Step();
        Assert.Same(first, GameBlockColors.instance);
        Assert.True(first.gameObject);
        Assert.False(second.gameObject);
    }

    [Fact]
    public void GuideControllerShowsReportsAndFinishesTheGuidesOfAType()
    {
        Game.Reset();
        var controller = new GameObject("Guides").AddComponent<GuideController>();
        Assert.False(controller.IsShowing(Guide.Type.First));
        Guide Make(Guide.Type type)
        {
            var g = new GameObject("Guide").AddComponent<Guide>();
            g.type = type;
            g.content = new GameObject("Content");
            g.content.transform.SetParent(g.transform, false);
            g.content.SetActive(false);
            return g;
        }
        var a = Make(Guide.Type.First); var b = Make(Guide.Type.First); var other = Make(Guide.Type.Second);

        // Show turns on the content of every guide of that type, and none of another type.
        controller.Show(Guide.Type.First);
        Assert.True(a.content.activeSelf && b.content.activeSelf);
        Assert.False(other.content.activeSelf);
        Assert.True(controller.IsShowing(Guide.Type.First));

        // Done hides those guides' content and ends the showing state for the type.
        controller.Done(Guide.Type.First);
        Assert.False(a.content.activeSelf || b.content.activeSelf);
        Assert.False(controller.IsShowing(Guide.Type.First));
    }
}

public class DrawLinesTests
{
    [Fact]
    public void SliderStartsAtItsHoldersVolumeAndTheHolderOutlivesScenes()
    {
        Game.Reset();
        Host.Scenes["Missions"] = () =>
        {
            // The holder has two audio sources. The slider picks index 1 by holder name and starts
            // at that source's 0.6 volume.
            var holder = new GameObject("AudioSources");
            holder.AddComponent<AudioSource>().volume = 0.3f;
            holder.AddComponent<AudioSource>().volume = 0.6f;
            holder.AddComponent<AudioSources>();
            var slider = new GameObject("Music Slider", typeof(Slider));
            slider.SetActive(false);
            var s = slider.AddComponent<AudioSourceSlider>();
            s.audioSourceHolderName = "AudioSources";
            s.audioSourceIndex = 1;
            slider.SetActive(true);
        };
        SceneManager.Open("Missions");
        Host.Step();
        Assert.Equal(0.6f, Game.Find<Slider>("Music Slider").value);
        var kept = GameObject.Find("AudioSources");

        // Reopening the scene builds a second holder, yet only one AudioSources remains and the
        // first one survives.
        SceneManager.Open("Missions");
        Host.Step();
        Assert.Single(Object.FindObjectsOfType<AudioSources>());
        Assert.True(kept);
    }

    [Fact]
    public void BlackAreaDrivesTheOverlayAnimator()
    {
        Game.Reset();
        var area = new GameObject("BlackArea", typeof(Animator));
        area.AddComponent<BlackArea>();
        BlackArea.Show();
        BlackArea.Hide();
        // Only the last two recorded animator calls are compared: Show sets Running to true, and
        // Hide sets it to false.
        Assert.Equal(new[] { "bool Running=True", "bool Running=False" }, Animator.Calls.Skip(Animator.Calls.Count - 2).Select(c => c.call));
    }

    [Fact]
    public void DestroyRemovesItsObjectAfterItsTime()
    {
        Game.Reset();
        var go = new GameObject("Effect");
        go.AddComponent<DrawLines.Destroy>().time = 0.5f;
        // With time at 0.5 s, the object is still alive at 0.45 s and gone by 0.55 s.
        Host.Run(0.45f);
        Assert.True(go);
        Host.Run(0.1f);
        Assert.False(go);
    }

    static EscapeEvent Escape(bool leave, string scene)
    {
        Game.Reset();
        var e = new GameObject("Escape").AddComponent<EscapeEvent>();
        e.leaveTheApplication = leave;
        e.sceneName = scene;
        return e;
    }

    [Fact]
    public void EscapeOnAListedChannelSavesThenAsksTheActivityToExit()
    {
        var e = Escape(true, "Missions");
        popStar.Config.SharedConfig.ChannelString = "360";
        // PlayerPrefs are saved to a JSON file under a temp path; the file is deleted first so the
        // check reads this save.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "hub-escape-test");
        if (File.Exists(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"))) File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"));
        PlayerPrefs.SetInt("MyCoin", 3);
        // On this channel, Escape saves prefs, calls DoExit with 1 on the Java side, and does not
        // quit.
        Input.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Contains("\"MyCoin\":3", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
        Assert.Equal(("DoExit", 1), (AndroidJavaObject.Calls.Single().method, (int)AndroidJavaObject.Calls.Single().args[0]));
        Assert.Equal(0, Application.QuitCount);
    }

    [Fact]
    public void EscapeElsewhereQuitsAndWithoutLeavingLoadsItsScene()
    {
        var e = Escape(true, "Missions");
        popStar.Config.SharedConfig.ChannelString = "baidu";
        // On another channel, OnClick quits directly; with leaving off, it loads the named scene
        // instead.
        e.OnClick();
        Assert.Equal(1, Application.QuitCount);
        Assert.Empty(AndroidJavaObject.Calls);

        e = Escape(false, "Missions");
        e.OnClick();
        Host.Step();
        Assert.Equal("Missions", SceneManager.GetActiveScene().name);
    }
}
