/*
 * Drives the Sudoku main menu. Awake finds child buttons and progress labels by hierarchy path,
 * wires their clicks, and moves the coin element for a few screen aspect ratios. Each of the three
 * mode buttons records its game type in the facade before pushing that mode's level-selection
 * panel, and later panels read that type back. The progress labels are refreshed from the facade
 * on both enter and resume. The back action loads the Home scene only while this panel accepts
 * input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Sudoku
{
    public class MainMenuPanel : BasePanel
    {
        private Text scheduleText_Four;
        private Text scheduleText_Six;
        private Text scheduleText_Nine;

        private void Awake()
        {
            transform.Find("Sudoku_btn").GetComponent<Button>().onClick.AddListener(Sudoku_btnOnClick);

            transform.Find("SudokuModeSelectionPanel/Four_btn").GetComponent<Button>().onClick.AddListener(Four_btnOnClick);
            transform.Find("SudokuModeSelectionPanel/Six_btn").GetComponent<Button>().onClick.AddListener(() => { Six_btnOnClick(); });
            transform.Find("SudokuModeSelectionPanel/Nine_btn").GetComponent<Button>().onClick.AddListener(() => { Nine_btnOnClick(); });

            transform.Find("GoBack_btn").GetComponent<Button>().onClick.AddListener(() => { GoBack(); });

            scheduleText_Four = transform.Find("SudokuModeSelectionPanel/Four_btn/ScheduleText_Four").GetComponent<Text>();
            scheduleText_Six = transform.Find("SudokuModeSelectionPanel/Six_btn/ScheduleText_Six").GetComponent<Text>();
            scheduleText_Nine = transform.Find("SudokuModeSelectionPanel/Nine_btn/ScheduleText_Nine").GetComponent<Text>();
            // The height-to-width ratio picks at most one coin layout, since the three tests don't
            // overlap. A 1200-wide, 1920-high screen gives 1.6; 1080 by 2160 gives 2.0; 1080 by
            // 2340 gives about 2.167, which passes only the last test. Any other ratio keeps the
            // prefab position.
            if (Mathf.Abs(Screen.height * 1f / Screen.width - 1.6f) < 0.01)
            {
                transform.Find("coin").GetComponent<RectTransform>().anchoredPosition = new Vector3(-220, -360, 0);
            }
            if (Mathf.Abs(Screen.height * 1f / Screen.width - 2f) < 0.01)
            {
                transform.Find("coin").GetComponent<RectTransform>().offsetMax = new Vector2(65, -450);
            }
            if (Screen.height * 1f / Screen.width > 2.165f)
            {
                transform.Find("coin").GetComponent<RectTransform>().anchoredPosition = new Vector3(-220, -500, 0);
            }
        }

        public override void OnEnter()
        {
            // Refreshing before base.OnEnter shows current progress as soon as the panel appears.
            // OnResume does the same, so progress made in pushed panels shows on return.
            UpdateScheduleText();

            base.OnEnter();
        }

        public override void OnResume()
        {
            UpdateScheduleText();

            base.OnResume();
        }

        public override void GoBack()
        {
            // blocksRaycasts serves as this panel's input-enabled state; while it is false the
            // back action is ignored.
            if (canvasGroup.blocksRaycasts)
            {
                SceneManager.LoadScene("Home");

                Umeng.Analytics.PageEnd("Sudoku");
               
            }
        }

        public override void PadScreen()
        {
            if (popStar.Config.SharedConfig.isPad)
            {

                transform.Find("SudokuModeSelectionPanel/Four_btn").localScale = new Vector3(0.9f, 0.9f, 0.9f);
                transform.Find("SudokuModeSelectionPanel/Four_btn").localPosition = new Vector3(0, 317, 0);

                transform.Find("SudokuModeSelectionPanel/Six_btn").localScale = new Vector3(0.9f, 0.9f, 0.9f);
                transform.Find("SudokuModeSelectionPanel/Six_btn").localPosition = new Vector3(0, -55, 0);

                transform.Find("SudokuModeSelectionPanel/Nine_btn").localScale = new Vector3(0.9f, 0.9f, 0.9f);
                transform.Find("SudokuModeSelectionPanel/Nine_btn").localPosition = new Vector3(0, -419, 0);
                


            }
        }

        private void UpdateScheduleText()
        {
            //获取主菜单UI界面的各模式关卡进度
            string[] scheduleTextArray = facade.GetMainMenuPanelModelSchedule();
            // The facade's array is read by position: entry 0 feeds the four mode, 1 the six mode
            // and 2 the nine mode, so it must hold at least three strings.
            scheduleText_Four.text = scheduleTextArray[0];
            scheduleText_Six.text = scheduleTextArray[1];
            scheduleText_Nine.text = scheduleTextArray[2];
        }

        //点击数独按钮
        private void Sudoku_btnOnClick()
        {
        }

        //点击easy模式按钮
        private void Four_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            // The game type is set before the push so that panels opened later, such as the pause
            // panel's replay switch, know which mode is running.
            facade.SetCurrentGameType(GameType.Sudoku_Four);
            uIMng.PushPanel(UIPanelType.Sudoku_Four_LevelSelection);
        }

        //点击normal模式按钮
        private void Six_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            facade.SetCurrentGameType(GameType.Sudoku_Six);
            uIMng.PushPanel(UIPanelType.Sudoku_Six_LevelSelection);

            
        }

        //点击hard模式按钮
        private void Nine_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            facade.SetCurrentGameType(GameType.Sudoku_Nine);
            uIMng.PushPanel(UIPanelType.Sudoku_Nine_LevelSelection);

           
        }
    }
}
