using UnityEngine;

namespace UnrollBall
{
    /// <summary>
    /// Unroll Ball's saved progress, kept in PlayerPrefs. Worlds and levels are 0-based; the
    /// unlocked level is kept per mode and world, and world 0 of each mode is always open.
    /// </summary>
    public static class Prefs
    {
        public static string currentMode
        {
            get { return PlayerPrefs.GetString("current_mode"); }
            set { PlayerPrefs.SetString("current_mode", value); }
        }

        public static int currentWorld
        {
            get { return PlayerPrefs.GetInt("current_world"); }
            set { PlayerPrefs.SetInt("current_world", value); }
        }

        public static int currentLevel
        {
            get { return PlayerPrefs.GetInt("current_level"); }
            set { PlayerPrefs.SetInt("current_level", value); }
        }

        public static string continuePlayMode
        {
            get { return PlayerPrefs.GetString("continue_mode"); }
            set { PlayerPrefs.SetString("continue_mode", value); }
        }

        public static int continuePlayWorld
        {
            get { return PlayerPrefs.GetInt("continue_world"); }
            set { PlayerPrefs.SetInt("continue_world", value); }
        }

        public static int continuePlayLevel
        {
            get { return PlayerPrefs.GetInt("continue_level"); }
            set { PlayerPrefs.SetInt("continue_level", value); }
        }

        /// <summary>
        /// The highest unlocked level of the current mode and world.
        /// </summary>
        public static int unlockedLevel
        {
            get { return GetUnlockedLevel(currentMode, currentWorld); }
            set { PlayerPrefs.SetInt("unlocked_level_" + currentMode + "_" + currentWorld, value); }
        }

        public static int GetUnlockedLevel(string mode, int world)
        {
            return PlayerPrefs.GetInt("unlocked_level_" + mode + "_" + world);
        }

        public static void UnlockWorld(string mode, int world)
        {
            PlayerPrefs.SetInt("unlocked_world_" + mode + "_" + world, 1);
        }

        public static bool IsWorldUnlocked(string mode, int world)
        {
            return world == 0 || PlayerPrefs.GetInt("unlocked_world_" + mode + "_" + world) == 1;
        }
    }
}
