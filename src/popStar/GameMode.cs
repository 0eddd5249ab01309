namespace popStar
{
    /// <summary>
    /// Saved as its int under "Mode"; a missing key reads 0, OnetClassic.
    /// </summary>
    public enum GameMode
    {
        OnetClassic = 0
    }
}
