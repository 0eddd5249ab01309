/*
 * Removes its own GameObject the given number of seconds after the component starts.
 */
using UnityEngine;
using UnityEngine.UI;







namespace DrawLines
{
    [DisallowMultipleComponent]
    public class Destroy : MonoBehaviour
    {
        public float time;

        // Use this for initialization
        void Start()
        {
            Destroy(gameObject, time);
        }
    }
}    
