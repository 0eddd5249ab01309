/*
 * Declares an empty GameState class with no fields or methods.
 */
using UnityEngine;
using UnrollBall.Bravivio;

namespace UnrollBall
{
    public class GameState
    {

    }
}
