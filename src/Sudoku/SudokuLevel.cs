using System;

namespace Sudoku
{
    /// <summary>
    /// A level: its given numbers (0 for an empty cell) and its solution, row by row.
    /// </summary>
    [Serializable]
    public class SudokuLevel
    {
        public int ID;
        public int[] Topic;
        public int[] Solution;
    }

    [Serializable]
    public class SudokuLevel_Four : SudokuLevel
    {
    }

    [Serializable]
    public class SudokuLevel_Six : SudokuLevel
    {
    }

    [Serializable]
    public class SudokuLevel_Nine : SudokuLevel
    {
    }
}
