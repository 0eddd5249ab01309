using System;
using UnityEngine;

namespace UnrollBall
{
    /// <summary>
    /// One cell of a level's map. type picks the tile's sprite in MonoUtils.tileSprites:
    /// 0 no tile, 1 start, 2 goal, 3 horizontal, 4 vertical, 5-8 corners (up-right, right-down,
    /// down-left, left-up), 9 blocked. A fixed tile can't be slid.
    /// </summary>
    [Serializable]
    public class TileP
    {
        public int type;
        public bool isFixed;
    }

    [Serializable]
    public class Vector3Array
    {
        public Vector3[] points;
    }

    /// <summary>
    /// A tile on the board.
    /// </summary>
    public class Tile : MonoBehaviour
    {
        public int row;
        public int col;
        public TileP data;

        public void Init(int row, int col, TileP data)
        {
            this.row = row;
            this.col = col;
            this.data = data;
            GetComponent<SpriteRenderer>().sprite = MonoUtils.instance.tileSprites[data.type];
        }
    }

    public class TileHint : MonoBehaviour
    {
    }
}
