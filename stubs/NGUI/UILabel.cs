// Stand-in for the NGUI widgets the game uses: labels hold their text and style, a grid lays its
// children out top to bottom, AddChild copies a prefab under a parent.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public enum Effect { None, Outline }

    public string text = "";
    public FontStyle fontStyle;
    public Effect effectStyle;
}

public class UIGrid : MonoBehaviour
{
    const float cellHeight = 100;

    /// <summary>Places the active children in order, one cellHeight apart downwards.</summary>
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) child.localPosition = new Vector3(0, -cellHeight * i++, 0);
    }
}

public class UIScrollView : MonoBehaviour { }

public static class NGUITools
{
    /// <summary>A copy of the prefab under the parent, at the parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
