/*
 * Sizes and shows the four edge bars from the gap between UICamera's virtual size and its GetWidth
 * and GetHeight values multiplied by 200. Start and each level load call UpdateCover once and also
 * add it to UICamera's onScreenSizeChanged event, so later screen size changes run it again.
 */
using UnityEngine;

/// <summary>
/// 四个边栏，随着分辨率变化而改变
/// </summary>
public class Cover : MonoBehaviour
{
    public RectTransform left;
    public RectTransform right;
    public RectTransform above;
    public RectTransform below;

    void Start()
    {
        UpdateCover();
        UICamera.instance.onScreenSizeChanged += UpdateCover;
    }

    void OnLevelWasLoaded(int level)
    {
        UpdateCover();
        UICamera.instance.onScreenSizeChanged += UpdateCover;
    }

    void UpdateCover()
    {
        var w = UICamera.instance.GetWidth();
        var h = UICamera.instance.GetHeight();
        var vw = UICamera.instance.virtualWidth;
        var vh = UICamera.instance.virtualHeight;

        // Half the leftover virtual size goes to each side. For example, a virtualWidth of 1080
        // with a width of 5 gives (1080 - 1000) / 2 = 40.
        var hOffset = (vw - w * 200f) / 2f;
        var vOffset = (vh - h * 200f) / 2f;
        // The 0.0001 threshold stops tiny float differences from showing bars when the sizes
        // match. An offset of zero or less hides both bars of that pair.
        left.gameObject.SetActive(hOffset > 0.0001f);
        right.gameObject.SetActive(hOffset > 0.0001f);
        above.gameObject.SetActive(vOffset > 0.0001f);
        below.gameObject.SetActive(vOffset > 0.0001f);

        var backW = UICamera.instance.landscape ? 400 : 800;
        var backH = UICamera.instance.landscape ? 800 : 400;
        // A bar narrower than the gap is widened to exactly the gap. Otherwise it is reset to the
        // 400 or 800 backing size, chosen by the landscape flag.
        if (left.sizeDelta.x < hOffset)
        {
            left.sizeDelta = new Vector2(hOffset, left.sizeDelta.y);
            right.sizeDelta = new Vector2(hOffset, right.sizeDelta.y);
        }
        else
        {
            left.sizeDelta = new Vector2(backW, left.sizeDelta.y);
            right.sizeDelta = new Vector2(backW, right.sizeDelta.y);
        }
        if (above.sizeDelta.y < vOffset)
        {
            above.sizeDelta = new Vector2(above.sizeDelta.x, vOffset);
            below.sizeDelta = new Vector2(below.sizeDelta.x, vOffset);
        }
        else
        {
            above.sizeDelta = new Vector2(above.sizeDelta.x, backH);
            below.sizeDelta = new Vector2(below.sizeDelta.x, backH);
        }
    }
}
