using System;
using UnityEngine;
using UnityEngine.UI;

namespace PushSquares
{
    /// <summary>
    /// Push Squares' saved settings and progress, kept in PlayerPrefs. A level never saved reads
    /// Locked.
    /// </summary>
    public static class PrefsCenter
    {
        public static bool IsSoundOn
        {
            get { return PlayerPrefs.GetInt("PS_SoundOn") == 1; }
            set { PlayerPrefs.SetInt("PS_SoundOn", value ? 1 : 0); }
        }

        public static int LevelsCompleteQTY
        {
            get { return PlayerPrefs.GetInt("PS_LevelsCompleteQTY"); }
            set { PlayerPrefs.SetInt("PS_LevelsCompleteQTY", value); }
        }

        public static int GameEnterCount
        {
            get { return PlayerPrefs.GetInt("PS_GameEnterCount"); }
            set { PlayerPrefs.SetInt("PS_GameEnterCount", value); }
        }

        /// <summary>
        /// Set by a tester to start the scene straight into TestLevelNumber.
        /// </summary>
        public static bool IsTestLevel
        {
            get { return PlayerPrefs.GetInt("PS_IsTestLevel") == 1; }
            set { PlayerPrefs.SetInt("PS_IsTestLevel", value ? 1 : 0); }
        }

        public static int TestLevelNumber
        {
            get { return PlayerPrefs.GetInt("PS_TestLevelNumber", 1); }
        }

        public static void SetLevelStatus(int level, BtnChooseLevel.Status status)
        {
            PlayerPrefs.SetInt("PS_Level" + level, (int)status);
        }

        public static BtnChooseLevel.Status GetLevelStatus(int level)
        {
            return (BtnChooseLevel.Status)PlayerPrefs.GetInt("PS_Level" + level);
        }
    }

    /// <summary>
    /// A button of the level menu; its Text holds the level number, and a locked level can't be
    /// pressed.
    /// </summary>
    public class BtnChooseLevel : MonoBehaviour
    {
        public enum Status { Locked, UnLocked, Passed }

        public void Refresh()
        {
            int level = int.Parse(GetComponentInChildren<Text>().text);
            GetComponent<Button>().interactable = PrefsCenter.GetLevelStatus(level) != Status.Locked;
        }
    }

    /// <summary>
    /// Buttons of the testers' panel.
    /// </summary>
    public class GameTestEvent : MonoBehaviour
    {
        public static Action OnLevelComplete = () => { };
        public static Action OnRateUsShow = () => { };

        public void BtnLevelComplete()
        {
            OnLevelComplete?.Invoke();
        }

        public void BtnRateUsShow()
        {
            OnRateUsShow?.Invoke();
        }
    }

    /// <summary>
    /// NonPlay is the start: without a test level the game waits for a chosen level.
    /// </summary>
    public enum GameStates { NonPlay, PreGame, Playing, PostGame }

    public enum MenuStates { PreInGame, InGame, LevelChoose, LevelComplete, Rate }

    public enum FieldObjectTypes { PushedSquare }

    public enum Direction { Up, Down, Left, Right }

    public static class Constants
    {
        public const string _nameSquare = "Square";
    }

    public static class ImageExtensions
    {
        public static void ColorSetAlpha(this Image image, float alpha)
        {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }

    /// <summary>
    /// Runs coroutines for the container's plain classes.
    /// </summary>
    public class AsyncProcessor : MonoBehaviour
    {
    }
}
