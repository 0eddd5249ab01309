/*
 * A singleton, set in Awake, that shows, checks or finishes every Guide of a given type. Show and
 * Done search the scene again first, so they also reach guides loaded since the last search.
 * IsShowing reuses the last search and returns false until Show or Done has run at least once.
 */
using UnityEngine;

/// <summary>
/// 控制每步引导
/// </summary>
public class GuideController : MonoBehaviour
{
    public static GuideController instance;

    void Awake()
    {
        instance = this;
    }

    Guide[] guides;

    void UpdateList()
    {
        guides = GameObject.FindObjectsOfType<Guide>();
    }

    public void Show(Guide.Type type)
    {
        UpdateList();
        foreach (var g in guides)
        {
            if (type == g.type)
            {
                g.Show();
            }
        }
    }

    public bool IsShowing(Guide.Type type)
    {
        if (guides == null)
        {
            return false;
        }
        foreach (var g in guides)
        {
            if (type == g.type)
            {
                // Only the first guide of the matching type is checked.
                return g.content.activeSelf;
            }
        }
        return false;
    }

    public void Done(Guide.Type type)
    {
        UpdateList();
        foreach (var g in guides)
        {
            if (type == g.type)
            {
                g.Done();
            }
        }
    }
}
