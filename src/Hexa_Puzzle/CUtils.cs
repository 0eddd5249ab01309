using UnityEngine;
using UnityEngine.SceneManagement;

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

        /// <summary>
        /// Loads a scene by build index (5 the level choice, 6 the play scene "Main"). The fade
        /// flag changes nothing here: the scene switches at once.
        /// </summary>
        public static void LoadScene(int sceneIndex, bool useScreenFader)
        {
            SceneManager.LoadScene(sceneIndex);
        }
    }
}
