/*
 * Serializable cell state, Empty or Blocked; Empty is 0, so it is the default value.
 */
using System;

namespace PushSquares
{
    [Serializable]
    public enum CellType
    {
        Empty,
        Blocked
    }
}
