using System;
using UnityEngine;

/// <summary>
/// The UI camera's view of the screen: its visible size in world units, the design size in
/// pixels, and the orientation. Raises onScreenSizeChanged when the screen size or orientation
/// changes.
/// </summary>
[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    public static UICamera instance;

    public float virtualWidth = 1080;
    public float virtualHeight = 1920;
    public bool landscape;

    public event Action onScreenSizeChanged;

    private Camera cam;
    private int screenWidth;
    private int screenHeight;

    void Awake()
    {
        instance = this;
        cam = GetComponent<Camera>();
        ReadScreen();
    }

    void Update()
    {
        if (Screen.width != screenWidth || Screen.height != screenHeight)
        {
            ReadScreen();
            if (onScreenSizeChanged != null)
            {
                onScreenSizeChanged();
            }
        }
    }

    void ReadScreen()
    {
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        landscape = screenWidth > screenHeight;
    }

    public float GetHeight()
    {
        return cam.orthographicSize * 2f;
    }

    public float GetWidth()
    {
        return GetHeight() * Screen.width / Screen.height;
    }
}
