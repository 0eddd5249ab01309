/*
 * Runs the play loop as a small state machine driven by Zenject's Tick. Signals and test events
 * only set the next state and level; Tick then calls the matching State method. Each State method
 * does its entry work once per change because stateCheck remembers the state last handled. PreGame
 * loads the level and moves straight to Playing, Playing turns clicks into square moves, and
 * PostGame waits, then shows the level-complete menu. Completion counts and level statuses are
 * kept through PrefsCenter.
 */
using System;
using System.Collections;
using UnityEngine;
using Zenject;
using ModestTree;



namespace PushSquares
{
    public class GameController : IInitializable, ITickable, IDisposable
    {
		/// <summary>
		/// Field injection: Zenject fills this after the constructor, so it is usable from
		/// Initialize and Tick but not inside the constructor.
		/// </summary>
		[Inject]
		MenuHandler menuHandler;

        // user settings data
        readonly Settings settings = null;

        // scripts
        readonly SquareManager sqManager = null;
        readonly GameFieldManager gfManager = null;
        readonly LevelManager levelManager = null;
        readonly StepManager stepManager = null;
        readonly AsyncProcessor async = null;

        // signals
        readonly CompleteLevelSignal signalCompleteLvl = null;
        readonly RestartSignal signalRestart = null;
        readonly NextLevelSignal signalNextLevel = null;
        readonly LoadChoosenLevelSignal signalLevelLoad = null;
        readonly FinishedRewardedAd signalFinishedRewAd = null;


        public int CurrentLevel { get; private set; }


        private GameStates state;
        private int interAdCount;

        /// <summary>
        /// Starts at PostGame so the first Tick in any other state sees a change and runs that
        /// state's entry work.
        /// </summary>
        private GameStates stateCheck = GameStates.PostGame;
        private float postGameWaitTime;


        public GameController(Settings settings, SquareManager sqManager, GameFieldManager gfManager, LevelManager levelManager, StepManager stepManager, AsyncProcessor async,
            CompleteLevelSignal signalCompleteLvl, RestartSignal signalRestart, NextLevelSignal signalNextLevel, LoadChoosenLevelSignal signalLevelLoad, FinishedRewardedAd signalFinishedRewAd)
        {
            this.settings = settings;
            this.sqManager = sqManager;
            this.gfManager = gfManager;
            this.levelManager = levelManager;
            this.stepManager = stepManager;
            this.async = async;
            this.signalCompleteLvl = signalCompleteLvl;
            this.signalRestart = signalRestart;
            this.signalNextLevel = signalNextLevel;
            this.signalLevelLoad = signalLevelLoad;
            this.signalFinishedRewAd = signalFinishedRewAd;
        }


        public void Initialize()
        {
            CurrentLevel = 1;

            // Only a pending test level starts play at once; otherwise state waits for a signal
            // such as LoadChoosenLevelSignal or NextLevelSignal to set PreGame.
            if (PrefsCenter.IsTestLevel)
                state = GameStates.PreGame;

            interAdCount = PrefsCenter.LevelsCompleteQTY;

            // First-run setup unlocks level 1 and turns sound on; the increment keeps this block
            // from running while the stored count is non-zero.
            if (PrefsCenter.GameEnterCount == 0)
            {
                    PrefsCenter.SetLevelStatus(1, BtnChooseLevel.Status.UnLocked);
                    PrefsCenter.IsSoundOn = true;
                    PrefsCenter.GameEnterCount++;
            }

            // Dispose removes each handler added here; the GameTestEvent events are static, so a
            // handler left on them would keep this instance reachable.
            signalRestart.Event += ResponseRestart;
            signalCompleteLvl.Event += ResponseCompleteLvl;
            signalNextLevel.Event += ResponseNextLevel;
            signalLevelLoad.Event += ResponseLevelLoad;
            signalFinishedRewAd.Event += ReponseFinishedRewAd;

            GameTestEvent.OnLevelComplete += ResponseTestCompleteLvl;
            GameTestEvent.OnRateUsShow += ResponceTestRateUs;

        }


        public void Dispose()
        {
            signalRestart.Event -= ResponseRestart;
            signalCompleteLvl.Event -= ResponseCompleteLvl;
            signalNextLevel.Event -= ResponseNextLevel;
            signalLevelLoad.Event -= ResponseLevelLoad;
            signalFinishedRewAd.Event -= ReponseFinishedRewAd;

            GameTestEvent.OnLevelComplete -= ResponseTestCompleteLvl;
            GameTestEvent.OnRateUsShow -= ResponceTestRateUs;
        }


        public void Tick()
        {
            switch (state)
            {
                case GameStates.PreGame:
                    StatePreGame();
                    break;

                case GameStates.Playing:
                    StatePlaying();
                    // Clicks are read only while Playing, so squares cannot be pushed in PreGame,
                    // PostGame or NonPlay.
                    Click();
                    break;

                case GameStates.PostGame:
                    StatePostGame();
                    break;

                case GameStates.NonPlay:
                    break;

                default:
                    Assert.That(false);
                    break;
            }
        }

        public void SetStateNonPlay()
        {
            state = GameStates.NonPlay;
        }

        private void StatePreGame()
        {
            if (stateCheck != state)
            {
                stateCheck = state;

                // Loads the level, clears the step history and switches the menu, then enters
                // Playing in the same Tick. PreGame therefore lasts one frame, and a later PreGame
                // request is always seen as a change.
                LoadLevel();
                stepManager.ClearSteps();

                menuHandler.ChangeState(MenuStates.PreInGame);

                state = GameStates.Playing;
            }
        }


        private void StatePlaying()
        {
            if (stateCheck != state)
            {
                stateCheck = state;
            }
        }


        private void StatePostGame()
        {
            if (stateCheck != state)
            {
                stateCheck = state;

                // GameController is not a MonoBehaviour, so the coroutine runs on the
                // AsyncProcessor object. A PostGame request while PostGame is still current starts
                // no second coroutine.
                async.StartCoroutine(WaitAndLevelComplete(postGameWaitTime));
            }
        }


        IEnumerator WaitAndLevelComplete(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            Debug.Log("unitydebug:wait level complete");
            menuHandler.ChangeState(MenuStates.LevelComplete);
        }


        private void LoadLevel()
        {
            int levelNumber;

            // The test number is used once; clearing the flag makes later loads use CurrentLevel.
            if (PrefsCenter.IsTestLevel)
            {
                levelNumber = PrefsCenter.TestLevelNumber;
                PrefsCenter.IsTestLevel = false;
            }
            else
            {
                levelNumber = CurrentLevel;
            }

            CurrentLevel = levelNumber;
            levelManager.LoadLevel(levelNumber);
        }

        void ResponseRestart()
        {
            // Restart skips PreGame: RestartLevel resets the level and state goes straight to
            // Playing, leaving the menu state unchanged.
            stepManager.ClearSteps();

            levelManager.RestartLevel(CurrentLevel);
            state = GameStates.Playing;
        }


        void ResponseCompleteLvl()
        {
            CompleteLevel();

            // Normal completion waits the configured seconds before the level-complete menu; the
            // test path below waits zero.
            postGameWaitTime = settings.WaitTimeAfterComplete;
            state = GameStates.PostGame;
        }

        void ResponseTestCompleteLvl()
        {
            CompleteLevel();

            postGameWaitTime = 0f;
            state = GameStates.PostGame;
        }


        /// <summary>
        /// Credits a completion and unlocks the next level: CurrentLevel 5 with level 6 Locked
        /// makes 6 UnLocked. Unlike CompleteLevel, it neither marks the current level Passed nor
        /// calls PlayerLevel.
        /// </summary>
        void ReponseFinishedRewAd()
        {
            PrefsCenter.LevelsCompleteQTY++;
            if (PrefsCenter.GetLevelStatus(CurrentLevel + 1) == BtnChooseLevel.Status.Locked)
                PrefsCenter.SetLevelStatus(CurrentLevel + 1, BtnChooseLevel.Status.UnLocked);

            postGameWaitTime = 0f;
            state = GameStates.PostGame;
        }


        void ResponseNextLevel()
        {
            // CurrentLevel 3 becomes 4, and the next PreGame entry loads level 4 through
            // LoadLevel.
            CurrentLevel++;
            state = GameStates.PreGame;
        }


        void ResponseLevelLoad(int levelNumber)
        {
            // PreGame then loads this level, unless a pending test level takes precedence.
            CurrentLevel = levelNumber;
            state = GameStates.PreGame;
        }


        void ResponceTestRateUs()
        {
        }

        private void Click()
        {
            if (Input.GetMouseButtonDown(0)) // при нажатии левой кнопки мыши
            {
                // Zero direction and zero distance make this a point test that returns the
                // collider under the click's world position, if any.
                RaycastHit2D hit = Physics2D.Raycast(new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x,
                    Camera.main.ScreenToWorldPoint(Input.mousePosition).y), Vector2.zero, 0f);
                // определяем позицию в экранных координатах, в которой был произведен щелчок мыши
                // и отправляем луч в точку щелчка
                if (hit && hit.collider.name.Contains(Constants._nameSquare)) // при попадании луча в объект, с тегом Square
                {
                    var squareDefined = (Square)gfManager.DefineFieldObj(hit.collider.transform, FieldObjectTypes.PushedSquare);

                    if (squareDefined != null)
                        sqManager.Move(squareDefined);
                    else
                        Debug.LogError("squareDefined can't be defined");
                }
            }
        }


        private void InterstitialAdShow()
        {
        }


        private bool RateUsShow()
        {
           return true;
        }


        void CompleteLevel()
        {
            PrefsCenter.LevelsCompleteQTY++;

            PrefsCenter.SetLevelStatus(CurrentLevel, BtnChooseLevel.Status.Passed);

            // Only a Locked next level is unlocked, and only then is PlayerLevel called. Replaying
            // level 2 when level 3 is already UnLocked or Passed still raises the count but makes
            // no PlayerLevel call.
            if (PrefsCenter.GetLevelStatus(CurrentLevel + 1) == BtnChooseLevel.Status.Locked)
            {
                PrefsCenter.SetLevelStatus(CurrentLevel + 1, BtnChooseLevel.Status.UnLocked);

                Hexa_Puzzle.FirstSceneController.instance.PlayerLevel();
            }
        }


        [Serializable]
        public class Settings
        {
            [SerializeField, Tooltip("Wait time, after completion of the level")]

            float waitTimeAfterCom;

            public float WaitTimeAfterComplete => waitTimeAfterCom;
        }
    }
}
