using System;
using UnityEngine;

/// <summary>
/// The light or dark theme. It starts from the saved choice ("isDarkTheme", 0 = dark) and a switch
/// saves the new choice and tells the theme handlers.
/// </summary>
public class ThemeManager : MonoBehaviour
{
    public static ThemeManager instance;

    public static event Action<bool> OnThemeChangedEvent;

    public bool isDarkTheme;

    void Awake()
    {
        instance = this;
        isDarkTheme = PlayerPrefs.GetInt("isDarkTheme", 1) == 0;
    }

    public void SwitchTheme()
    {
        isDarkTheme = !isDarkTheme;
        PlayerPrefs.SetInt("isDarkTheme", isDarkTheme ? 0 : 1);
        if (OnThemeChangedEvent != null)
        {
            OnThemeChangedEvent(isDarkTheme);
        }
    }
}
