/*
 * Keeps one shared instance with two lists of block colors, one for each theme. A later copy
 * destroys its own GameObject in Awake, so the first copy stays.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameBlockColors : MonoBehaviour
{
    public static GameBlockColors instance;

    public List<colorData> DarkThemeBlockColorData = new List<colorData>();
    public List<colorData> LightThemeBlockColorData = new List<colorData>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}

[System.Serializable]
public class colorData
{
    public BlockColorName blockColorName;
    public Color color;
}
