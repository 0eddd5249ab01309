/*
 * Models one board cell. A nonzero given value locks the cell; otherwise a sorted candidate list
 * is its state, and Value is the given value, the lone candidate, or 0. Before use, each cell
 * needs its coordinates and then its related list of row, column and block peers, which the two
 * Init…List calls build from the other cells. For each level the cell is reset with InitGridItem
 * and then given its topic and solution values. Taps raise a static event, SetNumber and Prompt
 * change the candidates, and IsRight compares Value with the solution.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sudoku
{
    /// <summary>
    /// One cell. A given cell shows its number and can't be changed; any other cell holds the
    /// candidate numbers the player toggles, and its value is its only candidate.
    /// </summary>
    public class GridItem : MonoBehaviour
    {
        //点击格子：格子与其候选数（题目格子为 null）
        public static event Action<GridItem, List<int>> GridItemOnClick;

        public Color relatedColor = new Color(0.6f, 0.8f, 1f);
        public Color duplicateColor = Color.red;

        private int x;
        private int y;
        private int topicValue;
        private int solutionValue;
        private readonly List<int> candidateNumberList = new List<int>();
        private readonly List<GridItem> relatedList = new List<GridItem>();

        private Text numberText;
        private Image selectedImage;
        private Image identificationImage;

        void Awake()
        {
            numberText = transform.Find("Number").GetComponent<Text>();
            selectedImage = transform.Find("Selected").GetComponent<Image>();
            identificationImage = transform.Find("Identification").GetComponent<Image>();
            GetComponent<Button>().onClick.AddListener(() =>
            {
                if (GridItemOnClick != null)
                {
                    // A copy of the candidates is sent, so changes made by a handler don't reach
                    // the cell.
                    GridItemOnClick(this, topicValue != 0 ? null : new List<int>(candidateNumberList));
                }
            });
        }

        public int Value
        {
            get
            {
                if (topicValue != 0)
                    return topicValue;
                // Several candidates count as undecided: [4] gives 4, while [2, 4] and an empty
                // list give 0.
                return candidateNumberList.Count == 1 ? candidateNumberList[0] : 0;
            }
        }

        public bool IsNullGrid
        {
            get { return topicValue == 0 && candidateNumberList.Count == 0; }
        }

        public void InitCoordinate(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        //同行与同列的格子
        public void InitAnotherPosXListAndPosYList(List<GridItem> gridItemList)
        {
            foreach (GridItem gridItem in gridItemList)
            {
                // Reads the other cells' x and y, so InitCoordinate must already have run on every
                // cell. The Contains check stops a cell that shares a line and a block from being
                // listed twice.
                if (gridItem != this && (gridItem.x == x || gridItem.y == y) && !relatedList.Contains(gridItem))
                    relatedList.Add(gridItem);
            }
        }

        //同一宫块的格子
        public void InitAnotherOnTheSameGridList(List<GridItem> gridItemList)
        {
            foreach (GridItem gridItem in gridItemList)
            {
                // Every cell in the list except this one is added, so the caller must pass only
                // this cell's block.
                if (gridItem != this && !relatedList.Contains(gridItem))
                    relatedList.Add(gridItem);
            }
        }

        public void InitGridItem()
        {
            // The related list is kept, so the links between cells survive a level change; only
            // per-level state is cleared.
            topicValue = 0;
            solutionValue = 0;
            candidateNumberList.Clear();
            ShowSelectedImage(false);
            HideIdentificationImage();
            Refresh();
        }

        public void SetGridTopicValue(int value)
        {
            topicValue = value;
            Refresh();
        }

        public void SetGridSolutionValue(int value)
        {
            solutionValue = value;
        }

        /// <summary>
        /// Toggles a candidate; true when the number is now set, false when it was taken off or the
        /// cell is given.
        /// </summary>
        public bool SetNumber(int number)
        {
            if (topicValue != 0)
                return false;
            // Remove returns true when the number was present, so isSet is true only for a new
            // number. Example: with [2, 5], SetNumber(5) leaves [2] and returns false;
            // SetNumber(3) then gives [2, 3] and returns true.
            bool isSet = !candidateNumberList.Remove(number);
            if (isSet)
            {
                candidateNumberList.Add(number);
                // Sorting keeps the shown text in ascending order whatever the tap order.
                candidateNumberList.Sort();
            }
            Refresh();
            return isSet;
        }

        public bool IsRight()
        {
            // A cell with zero or several candidates has Value 0, so it counts as right only when
            // its solution is 0.
            return topicValue != 0 || Value == solutionValue;
        }

        //提示：填入正确答案
        public void Prompt()
        {
            // Any candidates are replaced, so the cell's Value becomes exactly the solution.
            candidateNumberList.Clear();
            candidateNumberList.Add(solutionValue);
            Refresh();
        }

        public void ShowSelectedImage(bool isSelected)
        {
            selectedImage.enabled = isSelected;
        }

        public void HideIdentificationImage()
        {
            identificationImage.enabled = false;
        }

        /// <summary>
        /// Marks the cells of this cell's row, column and block, those holding the same value in
        /// the duplicate colour.
        /// </summary>
        public void ShowIdentificationImage()
        {
            foreach (GridItem gridItem in relatedList)
            {
                gridItem.identificationImage.enabled = true;
                // This cell is not in its own related list, so it isn't marked here. When its
                // Value is 0, no cell gets the duplicate colour.
                gridItem.identificationImage.color = Value != 0 && gridItem.Value == Value ? duplicateColor : relatedColor;
            }
        }

        private void Refresh()
        {
            // Candidates are shown space-separated, e.g. "2 5 9"; an empty list shows empty text.
            numberText.text = topicValue != 0 ? topicValue.ToString() : string.Join(" ", candidateNumberList);
        }
    }
}
