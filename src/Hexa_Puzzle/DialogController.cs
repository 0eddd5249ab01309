/*
 * Opens dialogs from prefabs loaded from Resources by the DialogType's name and parents them under
 * this object; the static instance is the DialogController that woke last.
 */
using UnityEngine;

namespace Hexa_Puzzle
{
    /// <summary>
    /// Makes each dialog from its prefab, Hexa_Puzzle/Dialogs/TYPE, under this object.
    /// </summary>
    public class DialogController : MonoBehaviour
    {
        public static DialogController instance;

        private Dialog current;

        void Awake()
        {
            instance = this;
        }

        public void ShowDialog(DialogType type, DialogShow option)
        {
            // Other options leave the earlier dialog in place alongside the new one.
            if (current != null && option == DialogShow.REPLACE_CURRENT)
            {
                current.Close();
            }
            GameObject prefab = Resources.Load<GameObject>("Hexa_Puzzle/Dialogs/" + type);
            current = Instantiate(prefab, transform).GetComponent<Dialog>();
        }
    }
}
