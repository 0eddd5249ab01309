/*
 * Runs one 4x4 Sudoku level. Awake builds the board once from prefabs: four palace blocks of four
 * cells each, with every cell linked to its row, column and block peers; Start maps the four
 * candidate buttons. Each OnEnter reloads the current level's topic and solution from the facade,
 * resets the selection, hint button and timer, and subscribes to the static click events of cells
 * and candidates, which OnExit removes. A cell click makes that cell current, and a candidate
 * click writes a number into it. After each write or hint the board is checked, and a full match
 * ends the level through the congratulations panel. Level 1 adds a three-step tutorial driven by a
 * coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

namespace Sudoku
{
    public class Sudoku_Four_GamePanel : BasePanel
    {
        private Transform placeGridBox;                                 //九宫格UI界面
        private Transform[] palace_FourList;                            //九宫格的宫块数量
        private SudokuLevel_Four currentLevel;                          //当前等级数据
        private List <GridItem> gridItemList;                           //格子物体列表
        private Transform candidateNumberBox;                           //候选数的UI界面
        /// <summary>
        /// Keyed by the numbers 1 to 4, filled in Start from the first four children of
        /// candidateNumberBox.
        /// </summary>
        private Dictionary<int, CandidateNumberItem> candidateNumberItemDict;        //候选数物体列表
        private Text showTimerText;                                     //倒计时的UI界面
        private Text levelIdText;                                       //关卡ID
        /// <summary>
        /// The cell clicked last. Candidate clicks write into it and do nothing while it is null,
        /// as it is after each enter or replay.
        /// </summary>
        private GridItem currentGridItem;

        private Transform tutorialPanel;

        private void Awake()
        {
            // Same three height-to-width tests as the main menu, here moving the level label and
            // the timer. For example, a 1080-wide, 2160-high screen gives 2.0 and uses the second
            // pair of positions.
            if (Mathf.Abs(Screen.height * 1f / Screen.width - 1.6f) < 0.01)
            {
                transform.Find("LevelIdText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 645, 0);
                transform.Find("ShowTimerText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 850, 0);
            }
            if (Mathf.Abs(Screen.height * 1f / Screen.width - 2) < 0.01)
            {
                transform.Find("LevelIdText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 800, 0);
                transform.Find("ShowTimerText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 1040, 0);
            }
            if (Screen.height * 1f / Screen.width > 2.165f)
            {
                transform.Find("LevelIdText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 870, 0);
                transform.Find("ShowTimerText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 1120, 0);

            }


            placeGridBox = transform.Find("PalaceGridBoxBG/PalaceGridBox");
            candidateNumberBox = transform.Find("CandidateNumberBox");
            transform.Find("Pause_btn").GetComponent<Button>().onClick.AddListener(Pause_btnOnClick);
            prompt_btn = transform.Find("Prompt_btn").GetComponent<Button>();
            prompt_btn.onClick.AddListener(Prompt_btnOnClick);

            transform.Find("GoHelp_btn").GetComponent<Button>().onClick.AddListener(GoHelp_btnOnClick);

            showTimerText = transform.Find("ShowTimerText").GetComponent<Text>();
            levelIdText = transform.Find("LevelIdText").GetComponent<Text>();
            tutorialPanel = transform.Find("TutorialPanel");

            // The board is built once per panel instance here, not on every enter; OnEnter only
            // resets values.
            InitPalaceGridBox();
        }

        private void Start()
        {
            // Start runs after Awake, so candidates are mapped later than the board;
            // InitCandidateNumberItem returns early if OnEnter reaches it before this.
            InitCandidateNumberBox();
        }

        public override void OnEnter()
        {
            facade.GAPageBegin();
            currentGridItem = null;
            InitGridItemValues();
            InitCandidateNumberItem();
            InitPrompt_btn();
            // The timer starts from zero before the tutorial check, and ShowTutorial pauses it at
            // once. Level 1 time therefore counts only after the tutorial's last step resumes it.
            facade.StartTimer(showTimerText, 0, 0, 0);
            if (currentLevel.ID == 1)
            {
                ShowTutorial();
               
            }
            else
            {
                tutorialPanel.gameObject.SetActive(false);
            }

            // Static events are subscribed on every enter and removed in OnExit; without the
            // removal, the handlers would run twice on the next level.
            GridItem.GridItemOnClick += GridItemOnClick;
            CandidateNumberItem.CandidateNumberItemOnClick += CandidateNumberItemOnClick;
            base.OnEnter();
            
            // Interstitial setup runs under the same first-launch and ad-status checks the pause
            // panel applies before showing one.
            if (!popStar.Config.IsFirst && popStar.Config.SharedConfig.AdStatus == 2)
            {
                AdsManager.InitIntl();
            }

            
          
        }

        public override void PadScreen() {
            if (popStar.Config.SharedConfig.isPad)
            {
                transform.Find("PalaceGridBoxBG").localPosition = new Vector3(0, 12, 0);
                transform.Find("ShowTimerText").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -94, 0);

                transform.Find("TutorialPanel/Step_btn_01").localPosition = new Vector3(-345, 357.0001f, 0);


            }
        }

        public override void OnPause()
        {
            // The board stays fully visible under the pushed panel but takes no clicks. The timer
            // is paused by the buttons that push panels, not here.
            if (canvasGroup == null)
                canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;
            canvasGroup.alpha = 1f;
        }

        public override void OnResume()
        {
            // Restarts the timer paused by the pause or help button and re-enables input.
            facade.ResumeTimer();
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1f;
        }

        public override void OnExit()
        {
            facade.GAPageEnd();
            GridItem.GridItemOnClick -= GridItemOnClick;
            CandidateNumberItem.CandidateNumberItemOnClick -= CandidateNumberItemOnClick;
            base.OnExit();
        }

        public override void GoBack()
        {
            // Opens the pause panel only while this panel takes input, so it is ignored while
            // OnPause has input disabled.
            if (canvasGroup.blocksRaycasts)
                Pause_btnOnClick();
        }

        public override void AdaptToTheScreen_19_9()
        {
           
            transform.Find("PalaceGridBoxBG").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            transform.Find("CandidateNumberBox").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -700);
            transform.Find("Pause_btn").GetComponent<RectTransform>().anchoredPosition = new Vector2 (170, -150);
            transform.Find("Prompt_btn").GetComponent<RectTransform>().anchoredPosition = new Vector2(820, -150);
            transform.Find("GoHelp_btn").GetComponent<RectTransform>().anchoredPosition = new Vector2(-92, -150);

            transform.Find("TutorialPanel/Step_btn_01").GetComponent<RectTransform>().anchoredPosition = new Vector2(-345, 345);
            transform.Find("TutorialPanel/Step_btn_02").GetComponent<RectTransform>().anchoredPosition = new Vector2(-93, -700);


        }

        //初始化四个宫块以及物体格子
        private void InitPalaceGridBox()
        {
            //初始化四个宫块

            palace_FourList = new Transform[4];
            gridItemList = new List<GridItem>();
            for (int i = 0; i < 4; ++i)
            {
                // Palaces are added to placeGridBox in index order 0 to 3, which is also their
                // sibling order.
                Transform palace = Instantiate(Resources.Load<Transform>("UIPrefab/Palace_Four"));
                palace_FourList[i] = palace;
                palace.SetParent(placeGridBox, false);

            }

            //初始化物体格子GridItem，为其赋予坐标
            //为gridItemList赋值时，需先为gridItemList实例化，再实例化宫块，最后实例化格子
            for (int j = 1; j <= 4; ++j)
            {
                // j is the outer loop, so cell (i, j) lands at list index (j-1)*4 + (i-1); for
                // example, (3, 2) is at index 6. This is the order in which Topic and Solution are
                // read.
                for (int i = 1; i <= 4; ++i)
                {
                    GridItem gridItem = Instantiate(Resources.Load<GameObject>("UIPrefab/GridItem")).GetComponent<GridItem>();
                    gridItem.InitCoordinate(i, j);
                    gridItemList.Add(gridItem);
                    //将格子物体装入九宫格UI界面
                    if (i <= 2 && j <= 2)
                    {
                        Transform palace = palace_FourList[0];
                        palace.GetComponent<Palace>().SetChildren(gridItem);
                        gridItem.transform.SetParent(palace, false);


                    }
                    else if (i > 2 && j <= 2)
                    {
                        Transform palace = palace_FourList[1];
                        palace.GetComponent<Palace>().SetChildren(gridItem);
                        gridItem.transform.SetParent(palace, false);


                    }
                    else if (i <= 2 && j > 2)
                    {
                        Transform palace = palace_FourList[2];
                        palace.GetComponent<Palace>().SetChildren(gridItem);
                        gridItem.transform.SetParent(palace, false);


                    }
                    else if (i > 2 && j > 2)
                    {
                        Transform palace = palace_FourList[3];
                        palace.GetComponent<Palace>().SetChildren(gridItem);
                        gridItem.transform.SetParent(palace, false);


                    }

                }
            }

            //初始化所有物体格子的同行同列列表
            foreach (GridItem gridItem in gridItemList)
            {
                // This runs only after all 16 cells are in the list, since each cell builds its
                // row and column lists from the full list.
                gridItem.InitAnotherPosXListAndPosYList(gridItemList);
            }


            //初始化同一宫块下，其他的格子
            foreach (Transform palace in palace_FourList)
            {
                Palace palaceTmp = palace.GetComponent<Palace>();
                foreach (GridItem gridItem in palaceTmp.ChildrenList)
                {
                    // Each palace's ChildrenList, filled by SetChildren above, gives its four
                    // cells their block peers.
                    gridItem.InitAnotherOnTheSameGridList(palaceTmp.ChildrenList);
                }
            }
        }

        //初始化候选数的UI界面即物体
        private void InitCandidateNumberBox()
        {
            candidateNumberItemDict = new Dictionary<int, CandidateNumberItem>();
            for (int i = 1; i <= 4; ++i)
            {
                // Child i-1 gets number i, so the candidate buttons must be the first four
                // children, in order 1 to 4.
                CandidateNumberItem candidateNumberItem = candidateNumberBox.GetChild(i - 1).GetComponent<CandidateNumberItem>();
                candidateNumberItem.SetNumber(i);
                candidateNumberItemDict.Add(i, candidateNumberItem);
            }
        }

        //初始化关卡数值
        private void InitGridItemValues()
        {
            //初始化格子物体的数值
            foreach (GridItem gridItem in gridItemList)
            {
                gridItem.InitGridItem();
            }

            //以关卡预设值刷新格子物体
            currentLevel = facade.GetCurrenLecvel() as SudokuLevel_Four;
            facade.GAStartLevel(currentLevel.ID);
            for (int i = 0; i < gridItemList.Count; ++i)
            {
                // Topic and Solution are read by cell index, so each needs at least 16 entries in
                // the row-by-row order built in InitPalaceGridBox.
                gridItemList[i].SetGridTopicValue(currentLevel.Topic[i]);
                gridItemList[i].SetGridSolutionValue(currentLevel.Solution[i]);
            }

            //显示当前关卡ID
            levelIdText.text = "关卡"+currentLevel.ID.ToString("00");

        }

        //初始化候选数数值
        private void InitCandidateNumberItem()
        {
            if (candidateNumberItemDict == null)
                return;
            foreach (CandidateNumberItem candidateNumber in candidateNumberItemDict.Values)
            {
                candidateNumber.ShowSelectedImage(false);
            }

        }

        private Button prompt_btn;
        /// <summary>
        /// Shows the hint button's own image and hides its first child image, the used state, so
        /// the hint can be used once in this level.
        /// </summary>
        private void InitPrompt_btn()
        {

            prompt_btn.enabled = true;
            prompt_btn.GetComponent<Image>().enabled = true;

            prompt_btn.transform.GetChild(0).GetComponent<Image>().enabled = false;
        }

        //格子物体单击事件
        private void GridItemOnClick(GridItem grid, List<int> candidateNumberList)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            currentGridItem = grid;
            //设置被选中的状态
            foreach (GridItem gridItem in gridItemList)
            {
                bool isSelected = gridItem.Equals(grid);
                gridItem.ShowSelectedImage(isSelected);
            }

            //隐藏重复警告图片
            foreach (GridItem gridItem in gridItemList)
            {
                gridItem.HideIdentificationImage();
            }
            //显示重复警告图片
            grid.ShowIdentificationImage();

            //显示被选中的格子的候选数
            if (candidateNumberList != null)
            {

                // A null list leaves the candidate highlights as they are. An empty list clears
                // them all, and a non-empty list highlights exactly its numbers.
                if (candidateNumberList.Count > 0)
                {
                    foreach (CandidateNumberItem candidateNumber in candidateNumberItemDict.Values)
                    {
                        candidateNumber.ShowSelectedImage(false);
                    }
                    foreach (int key in candidateNumberList)
                    {
                        candidateNumberItemDict.TryGet(key).ShowSelectedImage(true);
                    }

                }
                else
                {
                    foreach (CandidateNumberItem candidateNumber in candidateNumberItemDict.Values)
                    {
                        candidateNumber.ShowSelectedImage(false);
                    }
                }
            }
        }

        //候选数物体单击事件
        private void CandidateNumberItemOnClick(int number)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            // With no cell selected, the click only plays the sound.
            if (currentGridItem != null)
            {
                //为格子物体添加数值
                bool candidateNumberIsSelected = currentGridItem.SetNumber(number);

                //设置候选数同步
                CandidateNumberItem candidateNumberItem = candidateNumberItemDict.TryGet(number);
                // The result of SetNumber decides whether this candidate shows as selected,
                // keeping the button in step with the cell.
                candidateNumberItem.ShowSelectedImage(candidateNumberIsSelected);

                //格子全部正确，显示通关面板
                if (IsCurrentLevelSucceed())
                {
                    // The whole board is checked after every write, so the move that completes the
                    // last correct cell ends the level.
                    CurrentLevelSucceeded();

                }
            }
        }

        //点击提示按钮
        private void Prompt_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            //将还没填写正确的格子物体，放入一个列表，表示在下列的列表中随机挑选一个格子进行提示
            List<GridItem> gridItemFalseList = new List<GridItem>();
            foreach (GridItem gridItem in gridItemList)
            {
                //如果当前格子物体的数值不正确，则加入该格子物体
                if (!gridItem.IsRight())
                {
                    gridItemFalseList.Add(gridItem);
                }
            }

            //进行提示
            if (gridItemFalseList.Count > 0)
            {
                //在还没填写正确的格子物体列表中随机挑选一个格子进行提示
                int index = UnityEngine.Random.Range(0, gridItemFalseList.Count);
                // The integer overload of Random.Range excludes its upper bound, so with 3 wrong
                // cells the index is 0, 1 or 2.
                gridItemFalseList[index].Prompt();
            }

            gridItemFalseList.Clear();

            //如果当前所有格子全部正确，则当前关卡通关
            if (IsCurrentLevelSucceed())
            {
                // A hint can fill the last wrong cell, so the win check runs here too.
                CurrentLevelSucceeded();
            }

            // The hint is spent even when no cell was wrong; InitPrompt_btn restores the button on
            // the next enter.
            prompt_btn.enabled = false;
            prompt_btn.GetComponent<Image>().enabled = false;

            prompt_btn.transform.GetChild(0).GetComponent<Image>().enabled = true;
        }

        //速查模式，点击过滤按钮
        private void Filter_btnOnClick()
        {
            foreach (GridItem gridItem in gridItemList)
            {
                if (gridItem.IsNullGrid)
                    for (int i = 1; i <= 9; ++i)
                    {
                        gridItem.SetNumber(i);
                    }
            }
        }

        //再从头来过按钮
        public void Replay_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            // Replay clears the selection, reloads the current level and restarts the timer from
            // zero.
            currentGridItem = null;
            InitGridItemValues();
            InitCandidateNumberItem();
            facade.StartTimer(showTimerText, 0, 0, 0);
        }

        //点击暂停按钮
        private void Pause_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            facade.PauseTimer();
            PausePanel pausePanel = uIMng.PushPanel(UIPanelType.Pause)as PausePanel;
            // The pause panel is told which game panel it covers, so its replay button can call
            // back into this one.
            pausePanel.InjectGamePanel(this);
           
        }

        //帮助页面
        private void GoHelp_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            // The timer is paused before the help panel is pushed, and OnResume restarts it.
            facade.PauseTimer();
            uIMng.PushPanel(UIPanelType.Help);
        }

        //当前关卡是否胜利
        private bool IsCurrentLevelSucceed()
        {
            // Stops at the first wrong cell; the result is true only if every cell in the list is
            // right.
            bool isSucceed = true;
            foreach (GridItem gridItem in gridItemList)
            {
                if (!gridItem.IsRight())
                {
                    isSucceed = false;
                    break;
                }
            }

            if (isSucceed)
                return true;

            return false;
        }

        //当前关卡胜利
        private void CurrentLevelSucceeded()
        {


            // The time from EndTimer is passed on as this level's clearance time. The level is
            // then saved as solved, and the congratulations panel is pushed and told which game
            // panel it came from.
            int[] time = facade.EndTimer();

            //用时保存
            facade.SetCurrentLevelBestClearanceTime(currentLevel.ID, time);

            facade.GAFinishLevel(currentLevel.ID);
            //成功挑战，即保存该关卡数值
            facade.SaveSuccessFulLevel(currentLevel.ID);

            //输入关卡用时
            CongratulationsPanel congratulationsPanel = uIMng.PushPanel(UIPanelType.Congratulations) as CongratulationsPanel;
            congratulationsPanel.InjectGamePanel(this);
            Debug.Log("挑战成功");
            Hexa_Puzzle.FirstSceneController.instance.PlayerLevel();

        }


        private void ShowTutorial()
        {

            tutorialPanel.gameObject.SetActive(true);

            facade.PauseTimer();

            

            Button step_btn_01 = tutorialPanel.Find("Step_btn_01").GetComponent<Button>();
            // Removing before adding keeps a single listener per button when the tutorial is shown
            // again on a later enter of level 1.
            step_btn_01.onClick.RemoveListener(TutorialStep_btn_01OnClick);
            step_btn_01.onClick.AddListener(TutorialStep_btn_01OnClick);

            Button step_btn_02 = tutorialPanel.Find("Step_btn_02").GetComponent<Button>();
            step_btn_02.onClick.RemoveListener(TutorialStep_btn_02OnClick);
            step_btn_02.onClick.AddListener(TutorialStep_btn_02OnClick);

            Transform Step_panel_03 = tutorialPanel.Find("Step_panel_03");

            Step_panel_03.Find("Step_btn_03").GetComponent<Button>().onClick.RemoveListener(TutorialStep_btn_03OnClick);
            Step_panel_03.Find("Step_btn_03").GetComponent<Button>().onClick.AddListener(TutorialStep_btn_03OnClick);

            // All steps start hidden, and the coroutine reveals them one at a time.
            step_btn_01.gameObject.SetActive(false);
            step_btn_02.gameObject.SetActive(false);
            Step_panel_03.gameObject.SetActive(false);

            StartCoroutine(Tutorial(step_btn_01, step_btn_02, Step_panel_03));
        }
        /// <summary>
        /// Set by a step button's click and polled by Tutorial to advance; the coroutine clears it
        /// at the start of each step.
        /// </summary>
        private bool isStep_btnClick;

        private void TutorialStep_btn_01OnClick()
        {

            isStep_btnClick = true;

            // Step 1 selects the first cell as if the player clicked it; the null list leaves the
            // candidate highlights unchanged.
            GridItemOnClick(gridItemList[0], null);
           


        }

        private void TutorialStep_btn_02OnClick()
        {
            // The flag guard lets step 2 write only once before the coroutine moves on.
            if (!isStep_btnClick)
            {

                isStep_btnClick = true;

                // Writes candidate 2 into the cell selected in step 1 through the same path as a
                // player click, including the win check.
                CandidateNumberItemOnClick(2);

            }

        }

        private void TutorialStep_btn_03OnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            tutorialPanel.gameObject.SetActive(false);

            // Resumes the timer that ShowTutorial paused, so tutorial time is not counted.
            facade.ResumeTimer();

        }

        IEnumerator Tutorial(Button step_btn_01, Button step_btn_02, Transform Step_panel_03)
        {
            step_btn_01.gameObject.SetActive(true);

            Image image_01 = step_btn_01.GetComponent<Image>();
            Image image_02 = step_btn_02.GetComponent<Image>();


            isStep_btnClick = false;
            // Blinks step 1 between alpha 0 and 255 every half second and checks the flag once per
            // full cycle, so a click is noticed up to a second later.
            while (!isStep_btnClick)
            {
                image_01.color = new Color32(255, 255, 255, 0);
                yield return new WaitForSeconds(0.5f);

                image_01.color = new Color32(255, 255, 255, 255);
                yield return new WaitForSeconds(0.5f);

            }
            step_btn_01.gameObject.SetActive(false);


            isStep_btnClick = false;
            // After each step the flag is cleared and one frame passes before the next step is
            // shown.
            yield return null;



            step_btn_02.gameObject.SetActive(true);

            while (!isStep_btnClick)
            {
                image_02.color = new Color32(255, 255, 255, 0);
                yield return new WaitForSeconds(0.5f);

                // Step 2 blinks up to alpha 160 rather than full opacity.
                image_02.color = new Color32(255, 255, 255, 160);
                yield return new WaitForSeconds(0.5f);

            }
            step_btn_02.gameObject.SetActive(false);

            isStep_btnClick = false;
            yield return null;

            // The last step stays up until its own button hides the tutorial panel; the coroutine
            // ends here.
            Step_panel_03.gameObject.SetActive(true);


        }
    }
}
