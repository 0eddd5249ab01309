using UnityEngine;

namespace Hexa_Puzzle
{
    public static class LevelController
    {
        /// <summary>
        /// The next playable level of a world (1-based), as the play scene saves it on a win; 1 for
        /// a new player, 61 once all 60 are done.
        /// </summary>
        public static int GetUnlockLevel(int world)
        {
            return PlayerPrefs.GetInt("unlocked_level_" + world, 1);
        }
    }
}
