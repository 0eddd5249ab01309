using UnityEngine;

/// <summary>
/// 复制相机参数
/// </summary>
public class CopyCamera : MonoBehaviour
{
    public Camera target;
    public bool copySize;
    Camera cam;
	// Use this for initialization
	void Start ()
	{
	    cam = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
	    // Copied every frame so size changes on target follow. target must be set while copySize
	    // is on.
	    if (copySize)
	    {
	        cam.orthographicSize = target.orthographicSize;
	    }
	}
}
