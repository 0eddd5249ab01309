/*
 * Runs one 9x9 Sudoku game screen. The grid cells, the nine blocks and the candidate-number
 * buttons are built once. On each entry the current level's topic and solution are loaded into the
 * cells, the timer starts, and a stepped tutorial runs for level 1. Cell and number clicks arrive
 * through static events that are subscribed in OnEnter and removed in OnExit. A cell click records
 * the selected cell, and a later number click writes into that cell. After every number click or
 * hint, all cells are checked against the solution, and a full match stops the timer, saves the
 * result and opens the congratulations panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sudoku
{
    public class Sudoku_Nine_GamePanel : BasePanel
    {
        #region 字段
        //游戏面板
        private Transform placeGridBox;

        //9 宫格
        private Transform[] palace_NineList;

        //网格数据
        private List<GridItem> gridItemList;

        //当前关卡
        private SudokuLevel_Nine currentLevel;

        //备选数字箱
        private Transform candidateNumberBox;

        //备选数字字典
        private Dictionary<int, CandidateNumberItem> candidateNumberItemDict;

        //当前选中的网格
        private GridItem currentGridItem;

        //显示计时器的 Text
        private Text showTimerText;

        //关卡 id
        private Text levelIdText;

        /// <summary>
        /// Root of the tutorial overlay. It is shown only when the current level's ID is 1 and is
        /// hidden on every other entry.
        /// </summary>
        private Transform tutorialPanel;

        /// <summary>
        /// Handshake flag between the tutorial coroutine and the step button handlers. The
        /// coroutine sets it false and blinks a step until a handler sets it true.
        /// </summary>
        private bool isStep_btnClick;

        /// <summary>
        /// Hint button. Prompt_btnOnClick disables it after use, and InitPrompt_btn re-enables it
        /// on entry.
        /// </summary>
        private Button prompt_btn;
        #endregion

        //载入场景时初始化 UI
        void Awake()
        {
            // Compares the height-to-width ratio with a 0.01 tolerance. For example, 1920 by 1200
            // gives 1.6 and matches here. The three checks do not overlap, because 2.0 and values
            // above 2.165 (19.5 / 9 is about 2.167) are both outside this band.
            if (Mathf.Abs(Screen.height * 1.0f / Screen.width - 1.6f) < 0.01f)
            {
                transform.Find("LevelIdText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 645f, 0);
                transform.Find("ShowTimerText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 850f, 0);
            }

            //18:9
            if (Mathf.Abs(Screen.height * 1.0f / Screen.width - 2f) < 0.01f)
            {
                transform.Find("LevelIdText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 800f, 0);
                transform.Find("ShowTimerText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 1040f, 0);
            }

            //19.5:9
            if (Screen.height * 1.0f / Screen.width > 2.165f)
            {
                transform.Find("LevelIdText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 870f, 0);
                transform.Find("ShowTimerText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 1120f, 0);
            }

            // Every cell is parented under a block, and the blocks live under this transform.
            placeGridBox = transform.Find("PalaceGridBoxBG/PalaceGridBox");

            candidateNumberBox = transform.Find("CandidateNumberBox");

            // Awake runs once, so these AddListener calls do not stack up across repeated entries.
            transform.Find("Pause_btn").GetComponent<Button>().onClick.AddListener(Pause_btnOnClick);

            prompt_btn = transform.Find("Prompt_btn").GetComponent<Button>();
            prompt_btn.onClick.AddListener(Prompt_btnOnClick);

            transform.Find("GoHelp_btn").GetComponent<Button>().onClick.AddListener(GoHelp_btnOnClick);

            showTimerText = transform.Find("ShowTimerText").GetComponent<Text>();

            levelIdText = transform.Find("LevelIdText").GetComponent<Text>();

            tutorialPanel = transform.Find("TutorialPanel");

            // The grid is built here in Awake, before Start builds the candidate dictionary.
            InitPalaceGridBox();
        }

        void Start()
        {
            // The candidate dictionary exists only after Start. InitCandidateNumberItem returns
            // early while it is still null.
            InitCandidateNumberBox();
        }

        public override void OnEnter()
        {
            facade.GAPageBegin();

            // Clears the selection so a cell from the previous round cannot receive numbers.
            currentGridItem = null;

            // Sets currentLevel, which the level-1 check below reads, so it must run first.
            InitGridItemValues();

            InitCandidateNumberItem();

            InitPrompt_btn();

            // Restarts the timer on showTimerText from zero values.
            facade.StartTimer(showTimerText, 0, 0, 0);

            //第一关，显示新手引导的 UI
            if (currentLevel.ID == 1)
            {
                // ShowTutorial pauses the timer that was just started, and the last tutorial step
                // resumes it.
                ShowTutorial();
            }
            else
            {
                tutorialPanel.gameObject.SetActive(false);
            }

            // Static events are shared by all cells and number buttons. OnExit removes these
            // handlers so repeated entries do not call them twice.
            GridItem.GridItemOnClick += GridItemOnClick;
            CandidateNumberItem.CandidateNumberItemOnClick += CandidateNumberItemOnClick;

            base.OnEnter();

            if (!popStar.Config.IsFirst && popStar.Config.SharedConfig.AdStatus == 2)
            {
                AdsManager.InitIntl();
            }
        }

        /// <summary>
        /// 挂起状态
        /// </summary>
        public override void OnPause()
        {
            // canvasGroup is fetched lazily here. OnResume and GoBack read it without this check.
            if (canvasGroup == null)
            {
                canvasGroup = GetComponent<CanvasGroup>();
            }
            // Turning off raycasts stops input while another panel is in front, and GoBack uses
            // this flag to detect that. Alpha stays 1 so the board remains visible underneath.
            canvasGroup.blocksRaycasts = false;
            canvasGroup.alpha = 1;
        }

        /// <summary>
        /// 恢复状态
        /// </summary>
        public override void OnResume()
        {
            // Pairs with the PauseTimer calls made by the pause button, the help button and the
            // tutorial.
            facade.ResumeTimer();

            //开启射线的接收
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }

        public override void OnExit()
        {
            facade.GAPageEnd();

            GridItem.GridItemOnClick -= GridItemOnClick;
            CandidateNumberItem.CandidateNumberItemOnClick -= CandidateNumberItemOnClick;

            base.OnExit();
        }

        public override void PadScreen()
        {
            //平板是 4:3，Text 的坐标计算方式与其他屏不同，需要单独计算
            if (popStar.Config.SharedConfig.isPad)
            {
                // Tablet layout shrinks the number box and the second tutorial button to 70
                // percent and repositions the texts and tutorial arrows.
                transform.Find("CandidateNumberBox").localScale = new Vector3(0.7f, 0.7f, 0.7f);
                transform.Find("CandidateNumberBox").localPosition = new Vector3(0, -584, 0);

                transform.Find("PalaceGridBoxBG").localPosition = new Vector3(0, 30, 0);

                transform.Find("ShowTimerText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -85, 0);

                transform.Find("TutorialPanel/Step_btn_01").localPosition = new Vector3(-408.3333f, 438.3334f, 0);

                transform.Find("TutorialPanel/Step_btn_02").localPosition = new Vector3(260.4f, -533.6f, 0);
                transform.Find("TutorialPanel/Step_btn_02").localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
        }

        public override void AdaptToTheScreen_1920_1200()
        {
            // Fixed positions for the 1920x1200 layout. The tutorial step buttons are moved as
            // well so they still point at the first cell and the number box.
            transform.Find("PalaceGridBoxBG").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            transform.Find("CandidateNumberBox").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -700f);

            transform.Find("Pause_btn").GetComponent<RectTransform>().anchoredPosition = new Vector2(170, -150f);
            transform.Find("Prompt_btn").GetComponent<RectTransform>().anchoredPosition = new Vector2(820, -150f);
            transform.Find("GoHelp_btn").GetComponent<RectTransform>().anchoredPosition = new Vector2(-92f, -150f);

            transform.Find("TutorialPanel/Step_btn_01").GetComponent<RectTransform>().anchoredPosition = new Vector2(-345f, 345);
            transform.Find("TutorialPanel/Step_btn_02").GetComponent<RectTransform>().anchoredPosition = new Vector2(-93f, -700);
        }

        /// <summary>
        /// 返回前一个场景。
        /// 这个方法只在当前面板时有用，处于其他面板则不作作用。
        /// </summary>
        public override void GoBack()
        {
            // blocksRaycasts is false while OnPause is in effect. Back therefore acts as the pause
            // button only when this panel is in front.
            if (canvasGroup.blocksRaycasts)
            {
                Pause_btnOnClick();
            }
        }

        public override void AdaptToTheScreen_19_9()
        {
            // Fixed positions for the 19:9 layout, including the level and timer texts.
            transform.Find("PalaceGridBoxBG").GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            transform.Find("CandidateNumberBox").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -700);

            transform.Find("Pause_btn").GetComponent<RectTransform>().anchoredPosition = new Vector2(100f, -200);
            transform.Find("Prompt_btn").GetComponent<RectTransform>().anchoredPosition = new Vector2(250f, -200f);
            transform.Find("GoHelp_btn").GetComponent<RectTransform>().anchoredPosition = new Vector2(-150, -200);

            transform.Find("LevelIdText").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -200);
            transform.Find("ShowTimerText").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -266);

            transform.Find("TutorialPanel/Step_btn_01").GetComponent<RectTransform>().anchoredPosition = new Vector2(-407.5f, 407.5f);
            transform.Find("TutorialPanel/Step_btn_02").GetComponent<RectTransform>().anchoredPosition = new Vector2(372, -633);
        }

        #region 初始化
        /// <summary>
        /// 初始化宫格
        /// </summary>
        private void InitPalaceGridBox()
        {
            //九宫格
            palace_NineList = new Transform[9];

            //网格数据
            gridItemList = new List<GridItem>();

            //实例化9宫格与网格
            for (int y = 0; y < 9; y++)
            {
                // One block prefab per iteration, stored in order 0 to 8 as read left to right,
                // then top to bottom.
                Transform _9Palace = Instantiate(Resources.Load<Transform>("UIPrefab/Palace_Nine"));

                //保存宫格
                palace_NineList[y] = _9Palace;

                //设置父物体
                _9Palace.SetParent(placeGridBox, false);
            }

            // Coordinates are 1-based with y in the outer loop, so gridItemList is row-major with
            // index (y-1)*9 + (x-1). For example, x=5, y=2 gives index 13. Level data and the
            // tutorial's gridItemList[0], which is cell (1,1), rely on this order.
            for (int y = 1; y <= 9; y++)
            {
                for (int x = 1; x <= 9; x++)
                {
                    //实例化网格
                    GridItem item = Instantiate(Resources.Load<GameObject>("UIPrefab/GridItem")).GetComponent<GridItem>();

                    //为网格设置坐标
                    item.InitCoordinate(x, y);

                    //添加到列表
                    gridItemList.Add(item);

                    //通过坐标 x 和 y ，判断该网格属于哪个九宫格，并设置父物体
                    if (x <= 3 && y <= 3)
                    {
                        // The branches compute block index ((y-1)/3)*3 + (x-1)/3. For example,
                        // x=5, y=2 falls in block 1 and x=7, y=8 in block 8. Each cell is
                        // registered with its Palace and then reparented under it.
                        Transform _9palace = palace_NineList[0];

                        _9palace.GetComponent<Palace>().SetChildren(item);

                        item.transform.SetParent(_9palace, false);
                    }

                    else if (x > 3 && x <= 6 && y <= 3)
                    {
                        Transform _9palace = palace_NineList[1];

                        _9palace.GetComponent<Palace>().SetChildren(item);

                        item.transform.SetParent(_9palace, false);
                    }

                    else if (x > 6 && y <= 3)
                    {
                        Transform _9palace = palace_NineList[2];

                        _9palace.GetComponent<Palace>().SetChildren(item);

                        item.transform.SetParent(_9palace, false);
                    }

                    else if (x <= 3 && y > 3 && y <= 6)
                    {
                        Transform _9palace = palace_NineList[3];

                        _9palace.GetComponent<Palace>().SetChildren(item);

                        item.transform.SetParent(_9palace, false);
                    }

                    else if (x > 3 && x <= 6 && y > 3 && y <= 6)
                    {
                        Transform _9palace = palace_NineList[4];

                        _9palace.GetComponent<Palace>().SetChildren(item);

                        item.transform.SetParent(_9palace, false);
                    }

                    else if (x > 6 && y > 3 && y <= 6)
                    {
                        Transform _9palace = palace_NineList[5];

                        _9palace.GetComponent<Palace>().SetChildren(item);

                        item.transform.SetParent(_9palace, false);
                    }

                    else if (x <= 3 && y > 6)
                    {
                        Transform _9palace = palace_NineList[6];

                        _9palace.GetComponent<Palace>().SetChildren(item);

                        item.transform.SetParent(_9palace, false);
                    }

                    else if (x > 3 && x <= 6 && y > 6)
                    {
                        Transform _9palace = palace_NineList[7];

                        _9palace.GetComponent<Palace>().SetChildren(item);

                        item.transform.SetParent(_9palace, false);
                    }

                    else if (x > 6 && y > 6)
                    {
                        Transform _9palace = palace_NineList[8];

                        _9palace.GetComponent<Palace>().SetChildren(item);

                        item.transform.SetParent(_9palace, false);
                    }
                }
            }

            //为每一个网格初始化 横纵坐标的建议列表
            foreach (var item in gridItemList)
            {
                // Runs only after all 81 cells exist, because each cell is given the full list to
                // collect its row and column peers.
                item.InitAnotherPosXListAndPosYList(gridItemList);
            }

            //为每一个九宫格里的网格初始化 同一宫格的建议列表
            foreach (var item in palace_NineList)
            {
                Palace _9Palace = item.GetComponent<Palace>();
                foreach (var subItem in _9Palace.ChildrenList)
                {
                    // Uses the ChildrenList filled by SetChildren above, so each cell learns the
                    // other cells of its own block.
                    subItem.InitAnotherOnTheSameGridList(_9Palace.ChildrenList);
                }
            }
        }

        /// <summary>
        /// 初始化备选数字箱
        /// </summary>
        private void InitCandidateNumberBox()
        {
            // Keyed by the numbers 1 to 9, which the click handlers and the tutorial use to look
            // up buttons.
            candidateNumberItemDict = new Dictionary<int, CandidateNumberItem>();

            for (int i = 1; i <= 9; i++)
            {
                // Assumes the first nine children of the box are number items in order, so child
                // i-1 gets number i.
                CandidateNumberItem item = candidateNumberBox.GetChild(i - 1).GetComponent<CandidateNumberItem>();

                item.SetNumber(i);

                candidateNumberItemDict.Add(i, item);
            }
        }

        /// <summary>
        /// 通过读取每关的数据，为网格设置值。进入当前面板时会调用，刷新一局的值
        /// </summary>
        void InitGridItemValues()
        {
            //先将所有值清零，还原
            foreach (var item in gridItemList)
            {
                // Resets every cell before new values are written, so nothing from the previous
                // round remains.
                item.InitGridItem();
            }

            //获取当前关关卡
            currentLevel = facade.GetCurrenLecvel() as SudokuLevel_Nine;

            // Reports the level start with the level ID.
            facade.GAStartLevel(currentLevel.ID);

            //为每个网格赋值
            for (int i = 0; i < gridItemList.Count; i++)
            {
                // Topic and Solution are read by the same row-major index as gridItemList, so each
                // needs at least 81 entries.
                gridItemList[i].SetGridTopicValue(currentLevel.Topic[i]);

                gridItemList[i].SetGridSolutionValue(currentLevel.Solution[i]);
            }

            // The "00" format pads to two digits, so ID 7 shows as 07.
            levelIdText.text = "关卡" + currentLevel.ID.ToString("00");
        }

        /// <summary>
        /// 初始化选择后面的数字，全不显示 active
        /// </summary>
        void InitCandidateNumberItem()
        {
            // Returns early when called from OnEnter before Start has built the dictionary.
            if (candidateNumberItemDict == null)
                return;

            foreach (var item in candidateNumberItemDict.Values)
            {
                item.ShowSelectedImage(false);
            }
        }

        void InitPrompt_btn()
        {
            // Restores the usable hint look: the button and its image are on and the first child's
            // image is off. Prompt_btnOnClick applies the reverse.
            prompt_btn.enabled = true;
            prompt_btn.GetComponent<Image>().enabled = true;
            prompt_btn.transform.GetChild(0).GetComponent<Image>().enabled = false;
        }
        #endregion

        #region 面板上的按钮的点击事件
        /// <summary>
        /// 点击网格后的相关响应
        /// </summary>
        /// <param name="grid"> 被点击的网格 </param>
        /// <param name="candidateNumberList"> 点击网格后的返回值，可能为 null，长度可能为 0，大于 0 则表示有选中的备选数字 </param>
        void GridItemOnClick(GridItem grid, List<int> candidateNumberList)
        {
            // Every cell click plays the default button sound before any state changes.
            Sound.instance.PlayButton(Sound.Button.Default);

            //全部网格设置 Active 状态
            currentGridItem = grid;//设置当前选中的网格
            // Only the clicked cell shows its selected image, and every other cell is turned off.
            foreach (var item in gridItemList)
            {
                bool isOn = item.Equals(grid);

                item.ShowSelectedImage(isOn);
            }

            //所有网格先隐藏提示气泡
            foreach (var item in gridItemList)
            {
                item.HideIdentificationImage();
            }

            //被选中的网格，进一步显示提示图
            grid.ShowIdentificationImage();

            /*
             * 接收被点击的网格返回的备选数列表
             * 如果有长度大于 0 ，则选中相应备选数
             * 如果长度是 0 ，则所有备选数都不显示选中
             * 如果为 null，则该网格是已经填的值，则备选数不做显示，表明不可操作
            */
            if (candidateNumberList != null)
            {
                // A non-empty list lights exactly those numbers, after all buttons are cleared. An
                // empty list clears them all. A null list leaves the buttons as they were.
                if (candidateNumberList.Count > 0)
                {
                    //重置所有备选数
                    //候选数的显示是由当前选中的网格需要添加的候选数比决定的
                    foreach (var item in candidateNumberItemDict.Values)
                    {
                        item.ShowSelectedImage(false);
                    }

                    foreach (var item in candidateNumberList)
                    {
                        // Each value in the list is expected to be a key from 1 to 9.
                        candidateNumberItemDict.TryGet(item).ShowSelectedImage(true);
                    }
                }
                else
                {
                    foreach (var item in candidateNumberItemDict.Values)
                    {
                        item.ShowSelectedImage(false);
                    }
                }
            }
        }

        /// <summary>
        /// 点击备选数后，相应网格设置备选数，还要根据返回值判断是选中还是取消选中该备选数
        /// </summary>
        /// <param name="number"></param>
        void CandidateNumberItemOnClick(int number)
        {
            Sound.instance.PlayButton(Sound.Button.Default);

            // Number clicks are ignored until a cell has been selected.
            if (currentGridItem != null)
            {
                //选中或取消选中备选数，将返回的结果赋值给 isSetGridCandidateNumberSucceed
                bool isSetGridCandidateNumberSucceed = currentGridItem.SetNumber(number);

                //再设置备选数后的图片状态
                //根据返回值设置于点击数字的状态
                CandidateNumberItem candidateNumberItem = candidateNumberItemDict.TryGet(number);
                // The button is lit or cleared according to what SetNumber returned for the
                // selected cell.
                candidateNumberItem.ShowSelectedImage(isSetGridCandidateNumberSucceed);

                //判断是否挑战成功，成功则结束计时
                if (IsCurrentLevelSucceed())
                    CurrentLevelSucceeded();
            }
        }

        /// <summary>
        /// 收集值不正确的网格，并随机为其中的一个留下一次提示值
        /// </summary>
        void Prompt_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);

            // Collects every cell whose IsRight is false, which covers both empty and wrongly
            // filled cells.
            List<GridItem> nullGridItemList = new List<GridItem>();

            foreach (var item in gridItemList)
            {
                if (!item.IsRight())
                {
                    nullGridItemList.Add(item);
                }
            }

            if (nullGridItemList.Count > 0)
            {
                //产生一个随机数，从 null 的值中随机选出一个
                int randomNumber = Random.Range(0, nullGridItemList.Count);
                //为以上随机选出的一个 nullGridItem 设置正确值
                nullGridItemList[randomNumber].Prompt();
            }

            nullGridItemList.Clear();

            //判断是否挑战成功，成功则结束计时
            if (IsCurrentLevelSucceed())
                CurrentLevelSucceeded();


            // Disables the hint button and shows the child image, the reverse of InitPrompt_btn.
            prompt_btn.enabled = false;
            prompt_btn.GetComponent<Image>().enabled = false;
            prompt_btn.transform.GetChild(0).GetComponent<Image>().enabled = true;
        }

        /// <summary>
        /// For each cell whose IsNullGrid is true, every number from 1 to 9 goes through SetNumber,
        /// the same call a number click makes.
        /// </summary>
        void Filter_btnOnClick()
        {
            foreach (var item in gridItemList)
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
        /// 重开
        /// </summary>
        public void Replay_btnOnClick()
        {
            // Repeats OnEnter's reset of the selection, cells, number buttons and timer. It does
            // not call InitPrompt_btn or ShowTutorial and does not touch the event subscriptions.
            Sound.instance.PlayButton(Sound.Button.Default);

            //将选择的网格设置为 null
            currentGridItem = null;

            InitGridItemValues();

            InitCandidateNumberItem();

            facade.StartTimer(showTimerText, 0, 0, 0);
        }

        /// <summary>
        /// 从游戏面板暂停按钮调动过来的暂停面板
        /// </summary>
        void Pause_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);

            // The timer is paused before the pause panel is pushed, and OnResume resumes it.
            facade.PauseTimer();

            PausePanel pausePanel = uIMng.PushPanel(UIPanelType.Pause) as PausePanel;
            // Passes this panel to the pause panel.
            pausePanel.InjectGamePanel(this);
        }

        /// <summary>
        /// 弹出帮助界面
        /// </summary>
        void GoHelp_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);

            // Pauses the timer while help is shown, and OnResume resumes it when this panel
            // returns.
            facade.PauseTimer();

            uIMng.PushPanel(UIPanelType.Help);
        }
        #endregion

        #region 挑战成功
        /// <summary>
        /// 判断所有网格的值是否都正确，正确则通关
        /// </summary>
        bool IsCurrentLevelSucceed()
        {
            // Stops at the first cell whose IsRight is false, so the result is true only when all
            // cells match.
            bool isChallengeSucceed = true;

            foreach (var item in gridItemList)
            {
                if (!item.IsRight())
                {
                    isChallengeSucceed = false;
                    break;
                }
            }

            if (isChallengeSucceed)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 结束计时，保存当前关卡的成绩与通关记录，打开过关界面
        /// </summary>
        void CurrentLevelSucceeded()
        {
            // EndTimer returns the final time as an int array, which is stored as the level's best
            // clearance time.
            int[] arrTime = facade.EndTimer();

            facade.SetCurrentLevelBestClearanceTime(currentLevel.ID, arrTime);

            facade.GAFinishLevel(currentLevel.ID);

            // Records the best time, reports completion and saves the cleared level before the
            // congratulations panel is pushed.
            facade.SaveSuccessFulLevel(currentLevel.ID);

            //打开胜利界面
            CongratulationsPanel congratulationsPanel = uIMng.PushPanel(UIPanelType.Congratulations) as CongratulationsPanel;
            // Passes this panel to the congratulations panel.
            congratulationsPanel.InjectGamePanel(this);

            Debug.Log("挑战成功");

            Hexa_Puzzle.FirstSceneController.instance.PlayerLevel();
        }
        #endregion

        #region 新手引导
        void ShowTutorial()
        {
            // Shows the overlay and pauses the timer that OnEnter has just started.
            tutorialPanel.gameObject.SetActive(true);

            facade.PauseTimer();

            Button step_btn_01 = tutorialPanel.Find("Step_btn_01").GetComponent<Button>();
            // Removes the listener before adding it, so entering level 1 again leaves one listener
            // per step button.
            step_btn_01.onClick.RemoveListener(TutorialStep_btn_01OnClick);
            step_btn_01.onClick.AddListener(TutorialStep_btn_01OnClick);

            Button step_btn_02 = tutorialPanel.Find("Step_btn_02").GetComponent<Button>();
            step_btn_02.onClick.RemoveListener(TutorialStep_btn_02OnClick);
            step_btn_02.onClick.AddListener(TutorialStep_btn_02OnClick);

            Transform step_panel_03 = tutorialPanel.Find("Step_panel_03");
            step_panel_03.Find("Step_btn_03").GetComponent<Button>().onClick.RemoveListener(TutorialStep_btn_03OnClick);
            step_panel_03.Find("Step_btn_03").GetComponent<Button>().onClick.AddListener(TutorialStep_btn_03OnClick);

            // All steps start hidden, and the coroutine reveals them one at a time.
            step_btn_01.gameObject.SetActive(false);
            step_btn_02.gameObject.SetActive(false);
            step_panel_03.gameObject.SetActive(false);

            StartCoroutine(Tutorial(step_btn_01, step_btn_02, step_panel_03));
        }

        //第一步默认选择了第一行第一列的网格
        void TutorialStep_btn_01OnClick()
        {
            // Simulates a click on cell (1,1). The null list leaves the number buttons unchanged,
            // and the flag ends the first blink loop.
            isStep_btnClick = true;
            GridItemOnClick(gridItemList[0], null);
        }

        //第二步默认点击了备选数字 5
        void TutorialStep_btn_02OnClick()
        {
            // The coroutine sets the flag false before step 2 appears. This guard lets only the
            // first click through, because a second click would call SetNumber(5) again.
            if (!isStep_btnClick)
            {
                isStep_btnClick = true;
                // Writes 5 into the cell selected by step 1 and checks whether the level is
                // complete.
                CandidateNumberItemOnClick(5);
            }
        }

        //启动计时器
        void TutorialStep_btn_03OnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);

            // Closing the overlay and resuming the timer ends the tutorial, so play is timed only
            // from here.
            tutorialPanel.gameObject.SetActive(false);

            facade.ResumeTimer();
        }

        //控制新手引导的 Active 状态
        IEnumerator Tutorial(Button step_btn_01, Button step_btn_02, Transform Step_panel_03)
        {
            // Blinks step 1 between alpha 0 and 255, one second per cycle. The flag is only
            // checked after a full cycle, so the loop can take up to a second to end.
            step_btn_01.gameObject.SetActive(true);

            Image image_01 = step_btn_01.GetComponent<Image>();
            Image image_02 = step_btn_02.GetComponent<Image>();

            isStep_btnClick = false;
            while (!isStep_btnClick)
            {
                image_01.color = new Color32(255, 255, 255, 0);

                yield return new WaitForSeconds(0.5f);

                image_01.color = new Color32(255, 255, 255, 255);

                yield return new WaitForSeconds(0.5f);
            }

            step_btn_01.gameObject.SetActive(false);

            // Resets the flag after step 1 so its true value does not skip the step 2 loop.
            isStep_btnClick = false;

            // Waits one frame before showing step 2.
            yield return null;

            step_btn_02.gameObject.SetActive(true);

            while (!isStep_btnClick)
            {
                image_02.color = new Color32(255, 255, 255, 0);

                yield return new WaitForSeconds(0.5f);

                // Step 2 blinks to alpha 160 instead of fully opaque.
                image_02.color = new Color32(255, 255, 255, 160);

                yield return new WaitForSeconds(0.5f);
            }

            step_btn_02.gameObject.SetActive(false);

            isStep_btnClick = false;

            yield return null;

            // Step panel 3 stays visible until its button closes the whole tutorial.
            Step_panel_03.gameObject.SetActive(true);
        }
        #endregion
    }
}
