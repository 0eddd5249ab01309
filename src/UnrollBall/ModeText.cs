/*
 * Sets the Text label once at start from Prefs.currentWorld. Worlds 0 to 3 each get a fixed
 * string.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnrollBall
{
    public class ModeText : MonoBehaviour
    {
        public Text modetext;
        
            // Use this for initialization
            void Start()
        {
            string modestr = string.Empty;
            // A world outside 0 to 3 leaves modestr empty, so the label is cleared.
            if (Prefs.currentWorld == 0)
            {
                modestr = "新手";
            }
            else if (Prefs.currentWorld == 1)
            {
                modestr = "初级";
            }
            else if (Prefs.currentWorld == 2)
            {
                modestr = "高级";
            }
            else if (Prefs.currentWorld == 3)
            {
                modestr = "大师";
            }
                   
            modetext.text = modestr;


        }

        // Update is called once per frame
        void Update()
        {

        }

    }
}
