using UnityEngine;

namespace Hexa_Puzzle
{
    public static class CUtils
    {
        /// <summary>
        /// The first-run flag, saved once the game has been set up on this install.
        /// </summary>
        public static bool IsGameInitialzied()
        {
            return PlayerPrefs.GetInt("game_initialized") == 1;
        }

        public static void SetInitGame()
        {
            PlayerPrefs.SetInt("game_initialized", 1);
        }
    }
}
