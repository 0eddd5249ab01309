using UnityEngine;
using DG.Tweening; 
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Core.Easing;







namespace DrawLines
{
    [DisallowMultipleComponent]
    public class Destroy : MonoBehaviour
    {
        public float time;

        // Use this for initialization
        void Start()
        {
            // Removes the whole GameObject, not just this component, time seconds after Start.
            Destroy(gameObject, time);
        }
    }
}    
