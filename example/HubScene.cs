/*
 * Builds the hub scene's objects in code: a canvas with four labelled game buttons, a footer with
 * a store entry, a coin text, the menu, the online reward button and the player slider. It also
 * adds root objects for sound, music and the first-scene controller. A few fields are filled by
 * hand after the objects exist: the online button's animator and time text, the slider's Slider
 * and the controller's coin text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part for the hub scene ("Home"): the objects the scene would hold, with their
/// fields wired as the scene would wire them.
/// </summary>
public static class HubScene
{
    public static void Build()
    {
        var canvas = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler));
        Label(canvas, "BthShape", "六角拼图");
        Label(canvas, "BtnDrawline", "连线");
        Label(canvas, "BtnUnball", "滚球");
        Label(canvas, "BtnEliminate", "消除");
        var footer = Child(canvas, "footer");
        Child(footer, "store");
        var coin = Child(canvas, "coin").AddComponent<Text>();

        new GameObject("Sound").AddComponent<Sound>();
        new GameObject("Music").AddComponent<Music>();
        // Menu carries ButtonEliminate, and the start code finds it by this name to tap games.
        Child(canvas, "Menu").AddComponent<ButtonEliminate>();

        var online = Child(canvas, "BtnOnline", typeof(Button), typeof(Animator));
        Child(online, "Text").AddComponent<Text>();
        var timeText = Child(online, "TimeText").AddComponent<Text>();
        var button = online.AddComponent<ButtonOnline>();
        button.animator = online.GetComponent<Animator>();
        button.timeText = timeText;

        var slider = Child(canvas, "PlayerSlider", typeof(Slider));
        Child(slider, "Level").AddComponent<Text>();
        slider.AddComponent<PlayerSlider>().PlayerLevelValue = slider.GetComponent<Slider>();

        var controller = new GameObject("FirstSceneController");
        controller.AddComponent<Hexa_Puzzle.FirstSceneController>().mycoin = coin;
    }

    static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        var go = new GameObject(name, components);
        // Passing false keeps the child's default local position instead of preserving its world
        // position under the new parent.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void Label(GameObject parent, string name, string text)
    {
        Child(Child(parent, name, typeof(Button)), "Text").AddComponent<Text>().text = text;
    }
}
