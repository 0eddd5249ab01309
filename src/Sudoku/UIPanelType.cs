/*
 * Names the Sudoku panels and board sizes; each panel name is part of a prefab path.
 */
namespace Sudoku
{
    /// <summary>
    /// Each panel's prefab is Resources/Sudoku/Panels/NAME.
    /// </summary>
    public enum UIPanelType
    {
        MainMenu,
        Sudoku_Four_LevelSelection,
        Sudoku_Six_LevelSelection,
        Sudoku_Nine_LevelSelection,
        Sudoku_Four,
        Sudoku_Six,
        Sudoku_Nine,
        Pause,
        Help,
        Congratulations
    }

    /// <summary>
    /// Non-None names equal game panel names, which level selection parses.
    /// </summary>
    public enum GameType
    {
        None,
        Sudoku_Four,
        Sudoku_Six,
        Sudoku_Nine
    }
}
