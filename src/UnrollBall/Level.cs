using UnityEngine;


namespace UnrollBall
{
    /// <summary>
    /// A level asset. Board size defaults to 4.
    /// </summary>
    [System.Serializable]
    public class Level : ScriptableObject
    {
        /// <summary>
        /// Values are explicit because the mode is serialized as an int, so renumbering would
        /// change existing assets.
        /// </summary>
        public enum LevelMode
        {
            Classic = 0,
            Star = 1,
        }
        public LevelMode mode;
        // size of the board
        public int size = 4;
        // number of allowed move
        public int targetMove;
        // map
        public TileP[] maps;
        //hint
        public Vector3[] hintPath;
    }
}
