/*
 * Holds the tile scale, the level cap of 60 and four world names.
 */
using UnityEngine;

public class Const {

    public const float SCALED_TILE = 0.53f;
    public const int MAX_LEVEL = 60;
    public static readonly string[] WORLD_NAME = { "新手", "初级", "高级", "大师" };
}
