using UnityEngine;

namespace Hexa_Puzzle
{
    /// <summary>
    /// The base of the dialogs DialogController shows.
    /// </summary>
    public class Dialog : MonoBehaviour
    {
        protected virtual void Start()
        {
        }

        public void Close()
        {
            Destroy(gameObject);
        }
    }
}
