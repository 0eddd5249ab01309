/*
 * Level-complete dialog that shows the player level and localizes its title. On replay or next it
 * closes itself before replaying or moving on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Hexa_Puzzle
{
    public class CompleteDialog : Dialog
    {
        public Text playerlevel;
        protected override void Start()
        {
            base.Start();

            if (popStar.Config.SharedConfig.IsChinese == 2)
            {
                gameObject.transform.Find("Content").transform.Find("Title").GetComponent<UnityEngine.UI.Text>().text = "Completed";
            }

        }
        void Update()
        {
            // Reads PlayerPrefs every frame so the label follows level changes made while the
            // dialog is open.
            playerlevel.text = PlayerPrefs.GetInt("playerlevel").ToString();
        }

        public void OnReplayClick()
        {
            Close();

            Sound.instance.PlayButton(Sound.Button.Default);
            MainController.instance.Replay();
        }
        public void OnNextClick()
        {
            Close();

            Sound.instance.PlayButton(Sound.Button.Default);
            // After the last level (60), scene index 5 loads instead. Otherwise chosenLevel is
            // incremented first so that scene index 6 starts the next level.
            if (GameState.chosenLevel == Const.MAX_LEVEL)
            {
                CUtils.LoadScene(5, true);
            }
            else
            {
                GameState.chosenLevel++;
                CUtils.LoadScene(6, true);
            }
        }
    }
}
