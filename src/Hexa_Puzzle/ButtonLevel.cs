/*
 * Sets up one level button in a Hexa_Puzzle level grid from its place in the hierarchy and starts
 * that level on click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Hexa_Puzzle
{
    public class ButtonLevel : MonoBehaviour
    {

        private int page;
        private int level;
        public Text levelText;
        public Sprite pass;
        public Sprite current;
        public Sprite locked;

        void Start()
        {
            int index = transform.GetSiblingIndex();
            int pageIndex = transform.parent.GetSiblingIndex();
            // Each page holds 20 buttons, so the fifth button (index 4) on the second page (index
            // 1) is level 1*20+4+1 = 25.
            this.level = pageIndex * 20 + index + 1;
            levelText.text = level.ToString();
            int unlockLevel = LevelController.GetUnlockLevel(GameState.chosenWorld);

            if (popStar.Config.SharedConfig.IsDebug)
            {
                // Debug builds treat all 60 levels as unlocked, with level 60 shown as current.
                unlockLevel = Const.MAX_LEVEL;
            }
                
            
            // Levels below the unlock level show pass, the equal one shows current, and higher
            // ones show locked and are disabled below.
            GetComponent<Image>().sprite = level < unlockLevel ? pass : level == unlockLevel ? current : locked;

            if (level > unlockLevel)
            {
                levelText.color = new Color32(141, 112, 42, 255);
                GetComponent<Button>().interactable = false;
            }
        }

        public void OnClick()
        {
            GameState.chosenLevel = level;
            SceneManager.LoadScene("Main");
            Sound.instance.PlayButton(Sound.Button.Default);
        }
    }
}
