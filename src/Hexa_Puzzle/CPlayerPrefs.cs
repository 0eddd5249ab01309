namespace Hexa_Puzzle
{
    public static class CPlayerPrefs
    {
        /// <summary>
        /// Whether saved values should be encrypted; only the choice is kept.
        /// </summary>
        public static bool rijndael;

        public static void useRijndael(bool use)
        {
            rijndael = use;
        }
    }
}
