using UnityEngine;

namespace OneLine
{
    /// <summary>
    /// The screen the OneLine scene opens on; the hub sets it before loading the scene.
    /// </summary>
    public class UIController : MonoBehaviour
    {
        public enum UIMODE { OPENPLAYSCREEN }

        public static UIMODE mode;
    }
}
