/*
 * Four cell kinds for the Plumber grid: Blank, Start, Middle and End.
 */
namespace Plumber
{
    public enum CellType
    {
        Blank, Start, Middle, End
    }
}
