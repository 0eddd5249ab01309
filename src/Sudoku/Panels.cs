/*
 * Three panels driven by the UIManager stack. On first entry, the level selection fills its box
 * with one prefab button per level of the facade's current game type. A chosen level opens the
 * game panel whose name matches that type. Help and congratulations pop themselves off the stack.
 * Congratulations shows the facade's last timer value and, when given the game panel, pops that
 * panel too.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sudoku
{
    /// <summary>
    /// The levels of the current game type, one button each; choosing one makes it the current
    /// level and opens that type's game panel.
    /// </summary>
    public class LevelSelectionPanel : BasePanel
    {
        private Transform levelBox;

        void Awake()
        {
            levelBox = transform.Find("LevelBox");
            transform.Find("GoBack_btn").GetComponent<Button>().onClick.AddListener(GoBack);
        }

        public override void OnEnter()
        {
            // Buttons are made only on first entry and reused after, so they list the levels of
            // whichever game type was current then.
            if (levelBox.childCount == 0)
            {
                foreach (SudokuLevel level in facade.GetLevels(facade.GetCurrentGameType()))
                {
                    // Each listener captures its own level.
                    SudokuLevel chosen = level;
                    GameObject item = Instantiate(Resources.Load<GameObject>("UIPrefab/LevelItem"), levelBox);
                    // IDs show at least two digits, e.g. 7 as 07.
                    item.GetComponentInChildren<Text>().text = level.ID.ToString("00");
                    item.GetComponent<Button>().onClick.AddListener(() => ChooseLevel(chosen));
                }
            }
            base.OnEnter();
        }

        private void ChooseLevel(SudokuLevel level)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            facade.SetCurrentLevel(level);
            // Relies on every GameType name except None also being a UIPanelType name; Enum.Parse
            // throws ArgumentException for None.
            uIMng.PushPanel((UIPanelType)System.Enum.Parse(typeof(UIPanelType), facade.GetCurrentGameType().ToString()));
        }

        public override void GoBack()
        {
            // Acts only while this panel takes clicks, so a back press while it is paused under
            // another panel, or after it has exited, does nothing.
            if (canvasGroup.blocksRaycasts)
            {
                Sound.instance.PlayButton(Sound.Button.Default);
                uIMng.PopPanel();
            }
        }
    }

    /// <summary>
    /// How to play; back returns to the game.
    /// </summary>
    public class HelpPanel : BasePanel
    {
        void Awake()
        {
            transform.Find("GoBack_btn").GetComponent<Button>().onClick.AddListener(GoBack);
        }

        public override void GoBack()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            uIMng.PopPanel();
        }
    }

    /// <summary>
    /// Shown over the won game: the time taken, and back to the level selection.
    /// </summary>
    public class CongratulationsPanel : BasePanel
    {
        private BasePanel gamePanel;

        void Awake()
        {
            transform.Find("GoBack_btn").GetComponent<Button>().onClick.AddListener(GoBack);
        }

        public void InjectGamePanel(BasePanel gamePanel)
        {
            this.gamePanel = gamePanel;
        }

        public override void OnEnter()
        {
            // LastTime still holds the finished level's time, because EndTimer keeps the seconds.
            transform.Find("TimeText").GetComponent<Text>().text = GameFacade.TimeText(facade.LastTime);
            base.OnEnter();
        }

        //关闭本面板与已通关的关卡面板
        public override void GoBack()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            uIMng.PopPanel();
            // Without an injected game panel, only this panel closes.
            if (gamePanel != null)
            {
                uIMng.PopPanel();
            }
        }
    }
}
