namespace UnrollBall
{
    public static class Const
    {
        /// <summary>
        /// Levels in each world, as shipped under Resources/UnrollBall/Levels.
        /// </summary>
        public const int NUMLEVEL = 8;
    }
}
