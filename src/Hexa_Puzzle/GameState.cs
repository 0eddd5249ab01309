namespace Hexa_Puzzle
{
    /// <summary>
    /// The world and level the player chose, both 1-based; static so they outlive scene changes.
    /// </summary>
    public static class GameState
    {
        public static int chosenWorld = 1;
        public static int chosenLevel = 1;
    }
}
