/*
 * Four side values, L, R, T and B, with default underlying values 0 to 3.
 */
using UnityEngine;

namespace Plumber {
    public enum Side {
        L, R, T, B
    }
}
