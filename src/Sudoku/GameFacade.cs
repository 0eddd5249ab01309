/*
 * Holds the Sudoku scene's shared state for the panels. Awake reads three JSON level lists from
 * Resources and builds the UI manager, and Start opens the main menu, so the manager exists before
 * any panel is pushed. Each frame, Escape goes to the panel stack, and a running timer adds the
 * frame time and redraws its text. Progress goes to PlayerPrefs under keys built from the current
 * game type and a level ID, so the game type must be set before a level is saved. Analytics names
 * use the same type and ID.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Sudoku
{
    /// <summary>
    /// The Sudoku scene's facade: levels and saved progress, the level timer, analytics and the
    /// panel stack, which starts on the main menu. The back key goes to the top panel.
    /// </summary>
    public class GameFacade : MonoBehaviour
    {
        public Transform canvas;

        private UIManager uIMng;
        private GameType currentGameType = GameType.None;
        private SudokuLevel currentLevel;
        private readonly Dictionary<GameType, SudokuLevel[]> levelDict = new Dictionary<GameType, SudokuLevel[]>();

        private Text timerText;
        private float timerSeconds;
        private bool timerRunning;

        void Awake()
        {
            levelDict.Add(GameType.Sudoku_Four, LoadLevels<SudokuLevel_Four>("Four"));
            levelDict.Add(GameType.Sudoku_Six, LoadLevels<SudokuLevel_Six>("Six"));
            levelDict.Add(GameType.Sudoku_Nine, LoadLevels<SudokuLevel_Nine>("Nine"));
            uIMng = new UIManager(this, canvas);
        }

        void Start()
        {
            uIMng.PushPanel(UIPanelType.MainMenu);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                uIMng.GoBack();
            }
            if (timerRunning)
            {
                timerSeconds += Time.deltaTime;
                ShowTimer();
            }
        }

        /// <summary>
        /// Deserializes a T[] and returns it as SudokuLevel[] through array covariance. The asset
        /// path is Sudoku/Levels_ plus the size word, e.g. Sudoku/Levels_Six.
        /// </summary>
        private static SudokuLevel[] LoadLevels<T>(string size) where T : SudokuLevel
        {
            return JsonConvert.DeserializeObject<T[]>(Resources.Load<TextAsset>("Sudoku/Levels_" + size).text);
        }

        #region 关卡
        public SudokuLevel[] GetLevels(GameType gameType)
        {
            // GameType.None has no entry, so asking for it throws KeyNotFoundException.
            return levelDict[gameType];
        }

        public void SetCurrentGameType(GameType gameType)
        {
            currentGameType = gameType;
        }

        public GameType GetCurrentGameType()
        {
            return currentGameType;
        }

        public void SetCurrentLevel(SudokuLevel level)
        {
            currentLevel = level;
        }

        public SudokuLevel GetCurrenLecvel()
        {
            return currentLevel;
        }

        /// <summary>
        /// Keeps the shortest time, in seconds, per game type and level.
        /// </summary>
        public void SetCurrentLevelBestClearanceTime(int id, int[] time)
        {
            // Example: type Sudoku_Nine and id 3 give the key Sudoku_Nine_BestTime_3, and a time
            // of {1, 2, 5} becomes 3725. The first time is always stored; a later one is stored
            // only if it is strictly shorter.
            string key = currentGameType + "_BestTime_" + id;
            int seconds = time[0] * 3600 + time[1] * 60 + time[2];
            if (!PlayerPrefs.HasKey(key) || seconds < PlayerPrefs.GetInt(key))
            {
                PlayerPrefs.SetInt(key, seconds);
            }
        }

        public void SaveSuccessFulLevel(int id)
        {
            // Stores 1 as a flag, which the menu schedule sums; a level never passed reads 0.
            PlayerPrefs.SetInt(currentGameType + "_Passed_" + id, 1);
        }

        /// <summary>
        /// "passed/total" for 4x4, 6x6 and 9x9, in that order.
        /// </summary>
        public string[] GetMainMenuPanelModelSchedule()
        {
            GameType[] gameTypes = { GameType.Sudoku_Four, GameType.Sudoku_Six, GameType.Sudoku_Nine };
            string[] schedule = new string[gameTypes.Length];
            for (int i = 0; i < gameTypes.Length; i++)
            {
                int passed = 0;
                foreach (SudokuLevel level in levelDict[gameTypes[i]])
                {
                    // GetInt returns 0 for a missing key, so a level adds 1 only once passed; e.g.
                    // 3 passed of 20 levels gives 3/20.
                    passed += PlayerPrefs.GetInt(gameTypes[i] + "_Passed_" + level.ID);
                }
                schedule[i] = passed + "/" + levelDict[gameTypes[i]].Length;
            }
            return schedule;
        }
        #endregion

        #region 计时器
        public void StartTimer(Text display, int h, int m, int s)
        {
            timerText = display;
            // Starting from h, m and s instead of zero lets the count continue from an earlier
            // value.
            timerSeconds = h * 3600 + m * 60 + s;
            timerRunning = true;
            // Draws the start value at once, before the next frame's update.
            ShowTimer();
        }

        public void PauseTimer()
        {
            timerRunning = false;
        }

        //结束后的计时器不再恢复
        public void ResumeTimer()
        {
            // timerText acts as the started-but-not-ended flag: only StartTimer sets it and only
            // EndTimer clears it.
            timerRunning = timerText != null;
        }

        /// <summary>
        /// Stops the timer and returns the time taken as hours, minutes and seconds.
        /// </summary>
        public int[] EndTimer()
        {
            timerRunning = false;
            // timerSeconds is kept, so LastTime still reports the finished time afterwards.
            timerText = null;
            return LastTime;
        }

        public int[] LastTime
        {
            get
            {
                // Fractions are dropped. Example: 3725.8 s becomes 3725, split as 3725/3600 = 1 h,
                // 3725/60 % 60 = 2 min and 3725 % 60 = 5 s.
                int seconds = (int)timerSeconds;
                return new int[] { seconds / 3600, seconds / 60 % 60, seconds % 60 };
            }
        }

        private void ShowTimer()
        {
            // Update calls this only while running, and running is true only with a display set,
            // so timerText is non-null here.
            timerText.text = TimeText(LastTime);
        }

        public static string TimeText(int[] time)
        {
            // Each part is padded to two digits, e.g. 01:02:05; hours above 99 show all their
            // digits.
            return time[0].ToString("00") + ":" + time[1].ToString("00") + ":" + time[2].ToString("00");
        }
        #endregion

        #region 统计
        public void GAPageBegin()
        {
            // Begin and end both use the current game type's name, so changing the type between
            // them names two different pages.
            Umeng.Analytics.PageBegin(currentGameType.ToString());
        }

        public void GAPageEnd()
        {
            Umeng.Analytics.PageEnd(currentGameType.ToString());
        }

        public void GAStartLevel(int id)
        {
            Umeng.GA.StartLevel(currentGameType + "_" + id);
        }

        public void GAFinishLevel(int id)
        {
            Umeng.GA.FinishLevel(currentGameType + "_" + id);
        }
        #endregion
    }
}
