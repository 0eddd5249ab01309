/*
 * Runs a 6×6 Sudoku level on a UI panel. Awake builds six 3×2 palaces and 36 cells once, and Start
 * links six candidate-number buttons. Each OnEnter reloads the facade's current level into the
 * same cells, restarts the timer and subscribes to the static click events that GridItem and
 * CandidateNumberItem raise; OnExit removes those subscriptions. Clicking a cell selects it, and a
 * later candidate click writes a number into it. After each number or hint every cell is checked,
 * and a full match ends the timer, saves the level and pushes the congratulations panel. Level 1
 * also runs a three-step tutorial that pauses the timer until its last button is pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace Sudoku
{
    public class Sudoku_Six_GamePanel : BasePanel
    {
        private Transform placeGridBox;
        private Transform[] palace_SixList;
        /// <summary>
        /// Holds the 36 cells in row-major order, y outer and x inner, so the index is
        /// (y-1)*6+(x-1); for example x=4, y=2 gives index 9. The level's Topic and Solution arrays
        /// are read with this same index.
        /// </summary>
        private List<GridItem> gridItemList;
        /// <summary>
        /// Reassigned on every entry and replay. If the facade's level is not a SudokuLevel_Six,
        /// the "as" cast yields null, and the later reads of ID would then throw.
        /// </summary>
        private SudokuLevel_Six currentLevel;

        private Transform candidateNumberBox;
        /// <summary>
        /// Maps the numbers 1 to 6 to their buttons. It stays null until Start runs, which is why
        /// InitCandidateNumberItem checks for null.
        /// </summary>
        private Dictionary<int, CandidateNumberItem> candidateNumberItemDict;

        /// <summary>
        /// While this is null, no cell is selected and candidate clicks change nothing.
        /// </summary>
        private GridItem currentGridItem;

        #region 顶部属性声明
        private Text showTimerText;
        private Text levelIdText;
        #endregion

        #region 引导面板属性声明
        private Transform tutorialPanel;
        /// <summary>
        /// Shared between the tutorial button handlers and the Tutorial coroutine: a handler sets
        /// it true to end the current blink loop, and the coroutine sets it back to false before
        /// the next step.
        /// </summary>
        private bool isStep_btnClick;
        #endregion

        #region 底部按钮属性声明
        private Button prompt_btn;
        #endregion

        private void Awake()
        {
            // Height divided by width with a 0.01 tolerance; for example an 800-wide, 1280-high
            // screen gives exactly 1.6. The three checks are independent, and at most one of them
            // can match a given ratio.
            if (Mathf.Abs((Screen.height * 1.0f / Screen.width) - 1.60f) < 0.01)
            {
                transform.Find("LevelIdText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 645, 0);
                transform.Find("ShowTimerText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 850, 0);
            }

            if (Mathf.Abs((Screen.height * 1.0f / Screen.width) - 2) < 0.01)
            {
                transform.Find("LevelIdText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 800, 0);
                transform.Find("ShowTimerText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 1040, 0);
            }

            // For example a 1080-wide, 2340-high screen gives about 2.167, which is above the
            // threshold.
            if ((Screen.height * 1.0f / Screen.width) > 2.165f)
            {
                transform.Find("LevelIdText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 870, 0);
                transform.Find("ShowTimerText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 1120, 0);
            }

            // Must be found before InitPalaceGridBox runs, because every palace instance is
            // parented under it.
            placeGridBox = transform.Find("PalaceGridBoxBG/PalaceGridBox");
            candidateNumberBox = transform.Find("CandidateNumberBox");

            #region 顶部按钮
            transform.Find("Pause_btn").GetComponent<Button>().onClick.AddListener(Pause_btnOnClick);

            #endregion

            #region 底部按钮
            prompt_btn = transform.Find("Prompt_btn").GetComponent<Button>();
            prompt_btn.onClick.AddListener(Prompt_btnOnClick);

            transform.Find("GoHelp_btn").GetComponent<Button>().onClick.AddListener(GoHelp_btnOnClick);
            #endregion
            #region 顶部属性初始化
            showTimerText = transform.Find("ShowTimerText").GetComponent<Text>();
            levelIdText = transform.Find("LevelIdText").GetComponent<Text>();
            #endregion

            #region 引导面板属性初始化
            tutorialPanel = transform.Find("TutorialPanel");
            #endregion
            // The board is created only once here; later entries reset values on these same cells
            // instead of instantiating new ones.
            InitPalaceGridBox();
        }

        // Use this for initialization
        void Start()
        {
            // Assumes the candidate box has at least six children, with child i-1 acting as the
            // button for number i.
            InitCandidateNumberBox();
        }

        public override void OnEnter()
        {
            facade.GAPageBegin();
            // Resetting the selection before reloading keeps a candidate click from writing into a
            // cell left over from the previous play.
            currentGridItem = null;
            InitGridItemValues();
            InitCandidateNumberItem();
            InitPrompt_btn();
            // The timer restarts from zero here, but for level 1 ShowTutorial pauses it again
            // right away.
            facade.StartTimer(showTimerText, 0, 0, 0);
            if (currentLevel.ID == 1)
            {
                ShowTutorial();
            }
            else { tutorialPanel.gameObject.SetActive(false); }
            //注册事件
            GridItem.GridItemOnClick += GridItemOnClick;

            CandidateNumberItem.CandidateNumberItemOnClick += CandidateNumberItemOnClick;
            base.OnEnter();
            // Ads are initialized only when IsFirst is false and AdStatus equals 2.
            if (popStar.Config.IsFirst == false && popStar.Config.SharedConfig.AdStatus == 2)
            {
                AdsManager.InitIntl();
            }

        }

        /// <summary>
        /// Keeps the panel fully visible but stops it from receiving input, for as long as another
        /// panel sits on top. The CanvasGroup is fetched lazily if the base class has not set it.
        /// </summary>
        public override void OnPause()
        {
            if (canvasGroup == null)
            {
                canvasGroup = GetComponent<CanvasGroup>();
            }
            canvasGroup.blocksRaycasts = false;
            canvasGroup.alpha = 1;
        }

        public override void OnResume()
        {
            // Balances the PauseTimer calls made by the pause and help buttons before they push
            // their panels.
            facade.ResumeTimer();
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }

        public override void OnExit()
        {
            facade.GAPageEnd();
            //清除事件
            GridItem.GridItemOnClick -= GridItemOnClick;
            CandidateNumberItem.CandidateNumberItemOnClick -= CandidateNumberItemOnClick;
            base.OnExit();
        }
        public override void PadScreen()
        {

            if (popStar.Config.SharedConfig.isPad == true)
            {
                transform.Find("PalaceGridBoxBG").transform.localPosition = new Vector3(0, 20, 0);
                transform.Find("ShowTimerText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -94, 0);
                transform.Find("TutorialPanel/Step_btn_01").localPosition = new Vector3(-382.5f, 403.75f, 0);
            }

        }
       public override void GoBack()
        {
            // blocksRaycasts is false while this panel is paused under another one, so a back
            // press opens the pause panel only when this panel is the one receiving input.
            if (canvasGroup.blocksRaycasts==true)
            {
                Pause_btnOnClick();
            }
        }
        public override void AdaptToTheScreen_19_9()
        {
            transform.Find("PalaceGridBoxBG").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            transform.Find("CandidateNumberBox").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -700);
            transform.Find("Pause_btn").GetComponent<RectTransform>().anchoredPosition = new Vector2(170, -150);
            transform.Find("Prompt_btn").GetComponent<RectTransform>().anchoredPosition = new Vector2(820, -150);
            transform.Find("GoHelp_btn").GetComponent<RectTransform>().anchoredPosition = new Vector2(-92, -150);

            transform.Find("TutorialPanel/Step_btn_01").GetComponent<RectTransform>().anchoredPosition = new Vector2(-345, 345);

            transform.Find("TutorialPanel/Step_btn_02").GetComponent<RectTransform>().anchoredPosition = new Vector2(-93, -700);
        }

        #region 初始化

        /// <summary>
        /// Creates the palaces first, then creates each cell and puts it into its palace, and only
        /// then builds the peer lists that need every cell to exist.
        /// </summary>
        private void InitPalaceGridBox()
        {
            palace_SixList = new Transform[6];
            gridItemList = new List<GridItem>();

            //初始化6个宫
            for (int i = 0; i < 6; i++)
            {
                Transform palaceGO = Instantiate(Resources.Load<Transform>("UIPrefab/Palace_Six"));
                palace_SixList[i] = palaceGO;
                palaceGO.SetParent(placeGridBox, false);
            }

            for (int y = 1; y <= 6; y++)
            {
                for (int x = 1; x <= 6; x++)
                {
                    GameObject newGridItem = Instantiate(Resources.Load<GameObject>("UIPrefab/GridItem"));
                    GridItem gridItem = newGridItem.GetComponent<GridItem>();
                    gridItem.InitCoordinate(x, y);
                    gridItemList.Add(gridItem);

                    // The six branches work out the palace index as ((y-1)/2)*2 + (x-1)/3; for
                    // example x=5, y=3 gives 1*2+1=3, which is palace_SixList[3]. SetChildren
                    // records the cell in the palace's ChildrenList, which the later loop reads.
                    if (x >= 1 && x <= 3 && y >= 1 && y <= 2)
                    {
                        Transform palace = palace_SixList[0];
                        palace.GetComponent<Palace>().SetChildren(gridItem);
                        gridItem.transform.SetParent(palace, false);
                    }
                    else if (x >= 4 && x <= 6 && y >= 1 && y <= 2)
                    {
                        Transform palace = palace_SixList[1];
                        palace.GetComponent<Palace>().SetChildren(gridItem);
                        gridItem.transform.SetParent(palace, false);
                    }
                    else if (x >= 1 && x <= 3 && y >= 3 && y <= 4)
                    {
                        Transform palace = palace_SixList[2];
                        palace.GetComponent<Palace>().SetChildren(gridItem);
                        gridItem.transform.SetParent(palace, false);
                    }
                    else if (x >= 4 && x <= 6 && y >= 3 && y <= 4)
                    {
                        Transform palace = palace_SixList[3];
                        palace.GetComponent<Palace>().SetChildren(gridItem);
                        gridItem.transform.SetParent(palace, false);
                    }
                    else if (x >= 1 && x <= 3 && y >= 5 && y <= 6)
                    {
                        Transform palace = palace_SixList[4];
                        palace.GetComponent<Palace>().SetChildren(gridItem);
                        gridItem.transform.SetParent(palace, false);
                    }
                    else if (x >= 4 && x <= 6 && y >= 5 && y <= 6)
                    {
                        Transform palace = palace_SixList[5];
                        palace.GetComponent<Palace>().SetChildren(gridItem);
                        gridItem.transform.SetParent(palace, false);
                    }
                }
            }
            // This runs in a separate loop after all 36 cells exist, so each cell sees the
            // complete list when it collects its row and column peers.
            foreach (GridItem item in gridItemList)
            {
                item.InitAnotherPosXListAndPosYList(gridItemList);
            }

            // Each cell receives the ChildrenList of its own palace as its same-block peers.
            foreach (Transform palace in palace_SixList)
            {
                Palace p = palace.GetComponent<Palace>();

                foreach (GridItem item in p.ChildrenList)
                {
                    item.InitAnotherOnTheSameGridList(p.ChildrenList);
                }
            }
        }

        private void InitCandidateNumberBox()
        {
            candidateNumberItemDict = new Dictionary<int, CandidateNumberItem>();

            for (int i = 1; i <= 6; i++)
            {
                // Each button is told its number here, and the same number becomes its key in the
                // dictionary.
                CandidateNumberItem item = candidateNumberBox.GetChild(i - 1).GetComponent<CandidateNumberItem>();
                item.SetNumber(i);
                candidateNumberItemDict.Add(i, item);
            }
        }

        /// <summary>
        /// 进入游戏界面时初始化gridItem的值
        /// </summary>
        private void InitGridItemValues()
        {
            foreach (GridItem item in gridItemList)
            {
                // Clears every cell's previous state before the new topic and solution values are
                // written.
                item.InitGridItem();
            }
            //初始化gridItem
            currentLevel = facade.GetCurrenLecvel() as SudokuLevel_Six;
            facade.GAStartLevel(currentLevel.ID);

            // Both Topic and Solution must hold at least as many entries as there are cells (36),
            // or the indexing throws.
            for (int index = 0; index < gridItemList.Count; index++)
            {
                gridItemList[index].SetGridTopicValue(currentLevel.Topic[index]);
                gridItemList[index].SetGridSolutionValue(currentLevel.Solution[index]);
            }

            // The "00" format pads to two digits, so ID 5 shows as 关卡05.
            levelIdText.text = "关卡" + currentLevel.ID.ToString("00");
        }

        /// <summary>
        /// 初始化数字候选框
        /// </summary>
        private void InitCandidateNumberItem()
        {
            if (candidateNumberItemDict == null)
            {
                return;
            }
            foreach (CandidateNumberItem item in candidateNumberItemDict.Values)
            {
                item.ShowSelectedImage(false);
            }
        }

        /// <summary>
        /// 初始化revealBtn
        /// </summary>
        private void InitPrompt_btn()
        {
            // Re-arms the hint button and swaps its images back, undoing what Prompt_btnOnClick
            // does after one use. OnEnter calls this, so each entry allows one hint.
            prompt_btn.enabled = true;
            prompt_btn.GetComponent<Image>().enabled = true;
            prompt_btn.transform.GetChild(0).GetComponent<Image>().enabled = false;                   
        }

        #endregion

        #region 按钮事件
        /// <summary>
        /// 格子点击事件
        /// </summary>
        /// <param name="grid"> 点击的格子</param>
        /// <param name="candidateNumberList"> 格子的候选数列表 </param>
        private void GridItemOnClick(GridItem grid, List<int> candidateNumberList)
        {
            Sound.instance.PlayButton(Sound.Button.Default);

            // Stores the clicked cell as the target for the next candidate click.
            currentGridItem = grid;
            foreach (GridItem item in gridItemList)
            {
                // Only the clicked cell shows its selected image; every other cell has it turned
                // off.
                bool isSelected = item.Equals(grid);
                item.ShowSelectedImage(isSelected);
            }

            foreach (GridItem item in gridItemList)
            {
                item.HideIdentificationImage();
            }

            grid.ShowIdentificationImage();

            // A null list leaves the candidate highlights untouched, which the tutorial relies on.
            // An empty list clears all highlights. A list such as {2,5} lights only buttons 2 and
            // 5.
            if (candidateNumberList != null)
            {
                if (candidateNumberList.Count > 0)
                {
                    foreach (CandidateNumberItem item in candidateNumberItemDict.Values)
                    {
                        item.ShowSelectedImage(false);
                    }

                    foreach (int number in candidateNumberList)
                    {
                        (candidateNumberItemDict.TryGet(number)).ShowSelectedImage(true);
                    }
                }
                else
                {
                    foreach (CandidateNumberItem item in candidateNumberItemDict.Values)
                    {
                        item.ShowSelectedImage(false);
                    }
                }
            }
        }

        /// <summary>
        ///  候选数字的点击事件
        /// </summary>
        /// <param name="number"> 被点击候选数字的大小</param>
        private void CandidateNumberItemOnClick(int number)
        {            
            Sound.instance.PlayButton(Sound.Button.Default);

            if (currentGridItem != null)
            {
                // The clicked button's highlight follows the bool that SetNumber returns for the
                // selected cell.
                bool isSet = currentGridItem.SetNumber(number);
                CandidateNumberItem item = candidateNumberItemDict.TryGet(number);
                item.ShowSelectedImage(isSet);

                //检测是否挑战成功
                if (IsCurrentLevelSucceed())
                {
                    CurrentLevelSucceeded();
                }
            }
        }

        /// <summary>
        /// 提示按钮的点击事件
        /// </summary>
        private void Prompt_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);

            // Gathers every cell whose IsRight is false and gives one of them, picked at random, a
            // hint. Random.Range with int bounds excludes the maximum, so a count of 4 picks an
            // index from 0 to 3.
            List<GridItem> gridItemNotRight = new List<GridItem>();
            foreach (GridItem item in gridItemList)
            {
                if (!item.IsRight())
                {
                    gridItemNotRight.Add(item);
                }
            }

            if (gridItemNotRight.Count > 0)
            {
                int randomIndex = Random.Range(0, gridItemNotRight.Count);
                gridItemNotRight[randomIndex].Prompt();
            }

            gridItemNotRight.Clear();

            //检测是否挑战成功
            if (IsCurrentLevelSucceed())
            {
                CurrentLevelSucceeded();
            }

            // Turns the button off and swaps to the child image until InitPrompt_btn runs on the
            // next entry.
            prompt_btn.enabled = false;
            prompt_btn.GetComponent<Image>().enabled = false;
            prompt_btn.transform.GetChild(0).GetComponent<Image>().enabled = true;
        }

        /// <summary>
        /// 筛选按钮的点击事件，将所有空格填满候选数字
        /// </summary>
        private void Filter_btnOnClick()
        {
            foreach (GridItem item in gridItemList)
            {
                if (item.IsNullGrid)
                {
                    for (int i = 1; i <= 9; i++)
                    {
                        item.SetNumber(i);
                    }
                }
            }
        }

        /// <summary>
        /// Repeats the board, candidate and timer resets of OnEnter for whatever level the facade
        /// now returns. It does not touch the event subscriptions or the tutorial.
        /// </summary>
        public void Replay_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            currentGridItem = null;
            InitGridItemValues();
            InitCandidateNumberItem();
            facade.StartTimer(showTimerText, 0, 0, 0);
        }

        private void Pause_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);

            // The timer is paused before the pause panel is pushed, and that panel receives this
            // instance as an argument.
            facade.PauseTimer();
            PausePanel pausePanel = uIMng.PushPanel(UIPanelType.Pause) as PausePanel;
            pausePanel.InjectGamePanel(this);
        }

        /// <summary>
        /// gohelp_btn进入帮助面板
        /// </summary>
        private void GoHelp_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);

            facade.PauseTimer();
            uIMng.PushPanel(UIPanelType.Help);
        }

        #endregion

        #region 挑战成功

        /// <summary>
        /// 判断当前关卡是否挑战成功
        /// </summary>
        /// <returns> 如果挑战成功，返回true;否则，返回false</returns>
        private bool IsCurrentLevelSucceed()
        {
            // Returns true only when every cell reports IsRight; the scan stops at the first cell
            // that does not.
            bool isCurrentLevelSucceed = true;
            foreach (GridItem grid in gridItemList)
            {
                if (!grid.IsRight())
                {
                    isCurrentLevelSucceed = false;
                    break;
                }
            }

            if (isCurrentLevelSucceed)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 挑战成功后，执行的方法
        /// </summary>
        private void CurrentLevelSucceeded()
        {
           // The elapsed time returned by EndTimer is stored as the level's clearance time before
           // the level is recorded as finished and saved.
           int[] m_TimerArray=facade.EndTimer();
           facade.SetCurrentLevelBestClearanceTime(currentLevel.ID, m_TimerArray);  
            facade.GAFinishLevel(currentLevel.ID);
            facade.SaveSuccessFulLevel(currentLevel.ID);

            // Pushes the congratulations panel and passes it this panel.
            CongratulationsPanel congratulationsPanel = uIMng.PushPanel(UIPanelType.Congratulations) as CongratulationsPanel;
            congratulationsPanel.InjectGamePanel(this);
            Debug.Log("挑战成功");


           Hexa_Puzzle.FirstSceneController.instance.PlayerLevel();     
        }
        #endregion

        #region 显示引导
        /// <summary>
        /// Removing each listener before adding it keeps repeated runs of level 1 from attaching
        /// the same handler twice. All three steps start hidden, and the coroutine reveals them one
        /// at a time.
        /// </summary>
        private void ShowTutorial()
        {
            tutorialPanel.gameObject.SetActive(true);
            facade.PauseTimer();
            Button step_btn_01 = tutorialPanel.Find("Step_btn_01").GetComponent<Button>();
            step_btn_01.onClick.RemoveListener(TutorialStep_btn_01OnClick);
            step_btn_01.onClick.AddListener(TutorialStep_btn_01OnClick);
            Button step_btn_02 = tutorialPanel.Find("Step_btn_02").GetComponent<Button>();
            step_btn_02.onClick.RemoveListener(TutorialStep_btn_02OnClick);
            step_btn_02.onClick.AddListener(TutorialStep_btn_02OnClick);

            Transform Step_panel_03 = tutorialPanel.Find("Step_panel_03");
            Step_panel_03.Find("Step_btn_03").GetComponent<Button>().onClick.RemoveListener(TutorialStep_btn_03OnClick);
            Step_panel_03.Find("Step_btn_03").GetComponent<Button>().onClick.AddListener(TutorialStep_btn_03OnClick);

            step_btn_01.gameObject.SetActive(false);
            step_btn_02.gameObject.SetActive(false);
            Step_panel_03.gameObject.SetActive(false);

            StartCoroutine(Tutorial(step_btn_01, step_btn_02, Step_panel_03));
        }

        /// <summary>
        /// Selects the top-left cell (x=1, y=1) through the normal click handler. The null list
        /// leaves the candidate highlights as they are.
        /// </summary>
        private void TutorialStep_btn_01OnClick()
        {
            isStep_btnClick = true;
            GridItemOnClick(gridItemList[0], null);
        }

        /// <summary>
        /// Writes 3 through the normal candidate handler, which also plays the sound and runs the
        /// success check. The flag check lets this run only while step 2 is waiting.
        /// </summary>
        private void TutorialStep_btn_02OnClick()
        {
            if (isStep_btnClick == false)
            {
                isStep_btnClick = true;
                CandidateNumberItemOnClick(3);
            }
        }

        /// <summary>
        /// Hides the whole tutorial and resumes the timer that ShowTutorial paused.
        /// </summary>
        private void TutorialStep_btn_03OnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);

            tutorialPanel.gameObject.SetActive(false);
            facade.ResumeTimer();
        }

        /// <summary>
        /// 引导
        /// </summary>
        /// <returns></returns>
        private IEnumerator Tutorial(Button step_btn_01, Button step_btn_02, Transform Step_panel_03)
        {
            step_btn_01.gameObject.SetActive(true);

            Image image_01 = step_btn_01.GetComponent<Image>();
            Image image_02 = step_btn_02.GetComponent<Image>();
            isStep_btnClick = false;

            while (isStep_btnClick == false)
            {
                image_01.color = new Color32(255, 255, 255, 0);
                yield return new WaitForSeconds(0.5f);
                image_01.color = new Color32(255, 255, 255, 255);
                yield return new WaitForSeconds(0.5f);
            }

            step_btn_01.gameObject.SetActive(false);
            isStep_btnClick = false;
            yield return null;
            step_btn_02.gameObject.SetActive(true);

            while (isStep_btnClick == false)
            {
                image_02.color = new Color32(255, 255, 255, 0);
                yield return new WaitForSeconds(0.5f);
                image_02.color = new Color32(255, 255, 255, 160);
                yield return new WaitForSeconds(0.5f);
            }

            step_btn_02.gameObject.SetActive(false);
            isStep_btnClick = false;
            yield return null;
            Step_panel_03.gameObject.SetActive(true);
        }
        #endregion
    }
}
