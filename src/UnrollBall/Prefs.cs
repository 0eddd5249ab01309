using UnityEngine;

namespace UnrollBall
{
    /// <summary>
    /// Unroll Ball's saved progress, kept in PlayerPrefs.
    /// </summary>
    public static class Prefs
    {
        public static string currentMode
        {
            get { return PlayerPrefs.GetString("current_mode"); }
            set { PlayerPrefs.SetString("current_mode", value); }
        }
    }
}
