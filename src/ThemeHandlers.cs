/*
 * Recolors a camera background, a UI Image or a UI Text to match the theme. Each handler uses the
 * first list color for dark and the second for light. It subscribes to the theme manager's event
 * while enabled and unsubscribes when disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Camera))]
public class ThemeCameraHandler : MonoBehaviour
{
    public List<Color> ThemeColors;

    private void Awake()
    {
        // A stored 0 means dark. With nothing stored, the default is 0 when the manager reports
        // dark. The camera applies the color here and on later events.
        OnThemeChangedEvent(PlayerPrefs.GetInt("isDarkTheme", ThemeManager.instance.isDarkTheme ? 0 : 1) == 0);
    }

    private void OnEnable()
    {
        ThemeManager.OnThemeChangedEvent += OnThemeChangedEvent;
    }

    private void OnDisable()
    {
        ThemeManager.OnThemeChangedEvent -= OnThemeChangedEvent;
    }

    void OnThemeChangedEvent(bool isDarkTheme)
    {
        GetComponent<Camera>().backgroundColor = (isDarkTheme ? ThemeColors[0] : ThemeColors[1]);
    }
}

[RequireComponent(typeof(Image))]
public class ThemeSpriteHandler : MonoBehaviour
{
    public List<Color> ThemeColors;

    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    private void OnEnable()
    {
        ThemeManager.OnThemeChangedEvent += OnThemeChangedEvent;
        OnThemeChangedEvent(PlayerPrefs.GetInt("isDarkTheme", ThemeManager.instance.isDarkTheme ? 0 : 1) == 0);
    }

    private void OnDisable()
    {
        ThemeManager.OnThemeChangedEvent -= OnThemeChangedEvent;
    }

    void OnThemeChangedEvent(bool isDarkTheme)
    {
        image.color = (isDarkTheme ? ThemeColors[0] : ThemeColors[1]);
    }
}

[RequireComponent(typeof(Text))]
public class ThemeTextHandler : MonoBehaviour
{
    public List<Color> ThemeColors;

    private Text text;

    private void Awake()
    {
        text = GetComponent<Text>();
        // Unlike the other two handlers, this one reads the manager's flag directly and ignores
        // the stored preference.
        OnThemeChangedEvent(ThemeManager.instance.isDarkTheme);
    }

    private void OnEnable()
    {
        ThemeManager.OnThemeChangedEvent += OnThemeChangedEvent;
        OnThemeChangedEvent(ThemeManager.instance.isDarkTheme);
    }

    private void OnDisable()
    {
        ThemeManager.OnThemeChangedEvent -= OnThemeChangedEvent;
    }

    void OnThemeChangedEvent(bool isDarkTheme)
    {
        // Skips lists with fewer than two colors. The camera and sprite handlers index both
        // entries without this check.
        if (text != null && ThemeColors.Count >= 2)
        {
            text.color = (isDarkTheme ? ThemeColors[0] : ThemeColors[1]);
        }
    }
}
