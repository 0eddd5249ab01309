using System.Collections.Generic;
using UnityEngine;

namespace Sudoku
{
    /// <summary>
    /// One block of the board and the cells in it.
    /// </summary>
    public class Palace : MonoBehaviour
    {
        public List<GridItem> ChildrenList = new List<GridItem>();

        public void SetChildren(GridItem gridItem)
        {
            ChildrenList.Add(gridItem);
        }
    }
}
