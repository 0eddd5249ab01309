/*
 * Shows a world button's progress and, on click, stores the chosen world and loads scene index 5.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Hexa_Puzzle
{
    public class ButtonWorld : MonoBehaviour
    {

        public Text progressText;
        private int world;

        void Start()
        {
            world = transform.GetSiblingIndex() + 1;
            // The unlock level is the next playable one, so subtracting one counts cleared levels:
            // unlock level 13 shows 12/60.
            int unlockLevel = LevelController.GetUnlockLevel(world) - 1;
            progressText.text = unlockLevel + "/" + Const.MAX_LEVEL;
        }

        public void OnClick()
        {
            GameState.chosenWorld = world;
            CUtils.LoadScene(5, false);
            Sound.instance.PlayButton(Sound.Button.Default);
        }
    }
}
