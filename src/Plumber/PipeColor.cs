/*
 * Pipe colors: none, three single colors, and every two- and three-color combination of them.
 */
using UnityEngine;

namespace Plumber
{
    public enum PipeColor
    {
        None , A , B , C , AB , AC , BC , ABC
    }
}
