/*
 * Drives the push-squares menus as a state machine. MenuHandler keeps one current MenuState, asks
 * MenuStateFactory for a fresh instance on every change, disposes the old one first and ticks the
 * current one each frame. A state shows its panel while current. States that handle buttons
 * subscribe to the static MenuEvents in Initialize and remove themselves in Dispose, so only the
 * current state reacts. States also move on by calling MenuHandler.ChangeState themselves: the
 * level number times out into play, a completed level may divert to the rating prompt, and the
 * prompt returns to the completed level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace PushSquares
{
    /// <summary>
    /// Runs the menu states: one at a time, made by the factory, ticked every frame. It opens on the
    /// level menu; home, select level and pause open the level menu over a stopped field, and back
    /// returns to the current level from its start.
    /// </summary>
    public class MenuHandler : IInitializable, ITickable
    {
        [Serializable]
        public class Settings
        {
            /// <summary>
            /// Played through AudioPlayer, so it stays silent while sound is off.
            /// </summary>
            public AudioClip menuClick;
        }

        [Serializable]
        public class SceneObjSettings
        {
            /// <summary>
            /// The rating panel sits here because MenuStateRate takes its panel from these
            /// settings.
            /// </summary>
            public GameObject ratePanel;
        }

        private readonly Settings settings;
        private readonly MenuStateFactory stateFactory;
        private readonly GameController gameController;
        private readonly AudioPlayer audioPlayer;
        private readonly RestartSignal.Trigger restart;
        private MenuState currentState;
        /// <summary>
        /// The enum of the current state, copied into PreviousState on each change.
        /// </summary>
        private MenuStates state;

        /// <summary>
        /// Holds the state that was current before the last ChangeState; the first change records
        /// the enum's default value.
        /// </summary>
        public MenuStates PreviousState { get; private set; }

        public MenuHandler(Settings settings, MenuStateFactory stateFactory, GameController gameController, AudioPlayer audioPlayer, RestartSignal.Trigger restart)
        {
            this.settings = settings;
            this.stateFactory = stateFactory;
            this.gameController = gameController;
            this.audioPlayer = audioPlayer;
            this.restart = restart;
        }

        public void Initialize()
        {
            MenuEvents.OnBtnHome += OpenLevelMenu;
            MenuEvents.OnBtnSelectLevel += OpenLevelMenu;
            MenuEvents.OnBtnPause += OpenLevelMenu;
            MenuEvents.OnBtnBack += OnBtnBack;
            // Opening on LevelChoose makes the level buttons refresh from the start.
            ChangeState(MenuStates.LevelChoose);
        }

        public void Tick()
        {
            // Expects Initialize to have run, since until then there is no current state to tick.
            currentState.Tick();
        }

        public void ChangeState(MenuStates state)
        {
            // The old state is disposed before the new one is created, so its panel is hidden and
            // its button handlers are removed before the next state subscribes.
            if (currentState != null)
                currentState.Dispose();
            PreviousState = this.state;
            this.state = state;
            currentState = stateFactory.Create(state);
            // Initialize may itself call ChangeState. MenuStateLevelComplete does so to open the
            // rating prompt, and that nested call disposes it and leaves Rate current with
            // LevelComplete as PreviousState.
            currentState.Initialize();
        }

        public void PlayMenuClick()
        {
            audioPlayer.Play(settings.menuClick);
        }

        private void OpenLevelMenu()
        {
            gameController.SetStateNonPlay();
            ChangeState(MenuStates.LevelChoose);
        }

        private void OnBtnBack()
        {
            ChangeState(MenuStates.InGame);
            // The state switches first, so the in-game button handlers are subscribed when the
            // restart signal is handled.
            restart.Fire();
        }
    }

    /// <summary>
    /// A menu state shows its panel while it is the current one.
    /// </summary>
    public abstract class MenuState : IDisposable
    {
        /// <summary>
        /// Shown in Initialize and hidden in Dispose; overrides keep this by calling base.
        /// </summary>
        private readonly GameObject panel;

        protected MenuState(GameObject panel)
        {
            this.panel = panel;
        }

        public virtual void Initialize()
        {
            panel.SetActive(true);
        }

        public virtual void Tick()
        {
        }

        public virtual void Dispose()
        {
            panel.SetActive(false);
        }
    }

    public class MenuStateFactory
    {
        private readonly MenuStatePreInGame.Factory preInGame;
        private readonly MenuStateInGame.Factory inGame;
        private readonly MenuStateLevelChoose.Factory levelChoose;
        private readonly MenuStateLevelComplete.Factory levelComplete;
        private readonly MenuStateRate.Factory rate;

        public MenuStateFactory(MenuStatePreInGame.Factory preInGame, MenuStateInGame.Factory inGame, MenuStateLevelChoose.Factory levelChoose,
            MenuStateLevelComplete.Factory levelComplete, MenuStateRate.Factory rate)
        {
            this.preInGame = preInGame;
            this.inGame = inGame;
            this.levelChoose = levelChoose;
            this.levelComplete = levelComplete;
            this.rate = rate;
        }

        public MenuState Create(MenuStates state)
        {
            switch (state)
            {
                case MenuStates.PreInGame: return preInGame.Create();
                case MenuStates.InGame: return inGame.Create();
                case MenuStates.LevelChoose: return levelChoose.Create();
                case MenuStates.LevelComplete: return levelComplete.Create();
                // Every state without its own case, Rate among them, falls through to the rating
                // prompt.
                default: return rate.Create();
            }
        }
    }

    /// <summary>
    /// The level's number, shown for showTime seconds before the in-game menu.
    /// </summary>
    public class MenuStatePreInGame : MenuState
    {
        /// <summary>
        /// A Zenject factory. Each Create gives a new instance, so per-instance fields start fresh
        /// every time the state is entered.
        /// </summary>
        public class Factory : Factory<MenuStatePreInGame> { }

        [Serializable]
        public class Settings
        {
            public float showTime = 1f;
        }

        [Serializable]
        public class SceneObjSettings
        {
            public GameObject panel;
            public Text levelText;
        }

        private readonly Settings settings;
        private readonly SceneObjSettings scene;
        private readonly MenuHandler menuHandler;
        private readonly GameController gameController;
        /// <summary>
        /// Seconds shown so far; it starts at 0 in each new instance.
        /// </summary>
        private float shown;

        public MenuStatePreInGame(Settings settings, SceneObjSettings scene, MenuHandler menuHandler, GameController gameController) : base(scene.panel)
        {
            this.settings = settings;
            this.scene = scene;
            this.menuHandler = menuHandler;
            this.gameController = gameController;
        }

        public override void Initialize()
        {
            base.Initialize();
            scene.levelText.text = "Level " + gameController.CurrentLevel;
        }

        public override void Tick()
        {
            // With showTime 1 at 60 frames per second, play starts after about 60 ticks.
            shown += Time.deltaTime;
            if (shown >= settings.showTime)
                menuHandler.ChangeState(MenuStates.InGame);
        }
    }

    /// <summary>
    /// The buttons over the field: restart, step back, transparency and the rewarded video that
    /// skips the level.
    /// </summary>
    public class MenuStateInGame : MenuState
    {
        public class Factory : Factory<MenuStateInGame> { }

        [Serializable]
        public class Settings
        {
        }

        [Serializable]
        public class SceneObjSettings
        {
            public GameObject panel;
        }

        private readonly RestartSignal.Trigger restart;
        private readonly ReturnStepSignal.Trigger returnStep;
        private readonly SquaresTransparentSignal.Trigger transparentTrigger;
        private readonly FinishedRewardedAd.Trigger finishedRewardedAd;
        /// <summary>
        /// Starts false in each new instance. Each press flips it and sends the new value to the
        /// squares.
        /// </summary>
        private bool transparent;

        public MenuStateInGame(SceneObjSettings scene, RestartSignal.Trigger restart, ReturnStepSignal.Trigger returnStep,
            SquaresTransparentSignal.Trigger transparentTrigger, FinishedRewardedAd.Trigger finishedRewardedAd) : base(scene.panel)
        {
            this.restart = restart;
            this.returnStep = returnStep;
            this.transparentTrigger = transparentTrigger;
            this.finishedRewardedAd = finishedRewardedAd;
        }

        public override void Initialize()
        {
            base.Initialize();
            // Method groups such as restart.Fire create equal delegates each time, so the matching
            // -= in Dispose removes them.
            MenuEvents.OnBtnRestart += restart.Fire;
            MenuEvents.OnBtnStepBack += returnStep.Fire;
            MenuEvents.OnBtnTransparentMaker += OnBtnTransparentMaker;
            MenuEvents.OnBtnRewVideo += OnBtnRewVideo;
        }

        public override void Dispose()
        {
            MenuEvents.OnBtnRestart -= restart.Fire;
            MenuEvents.OnBtnStepBack -= returnStep.Fire;
            MenuEvents.OnBtnTransparentMaker -= OnBtnTransparentMaker;
            MenuEvents.OnBtnRewVideo -= OnBtnRewVideo;
            base.Dispose();
        }

        private void OnBtnTransparentMaker()
        {
            transparent = !transparent;
            transparentTrigger.Fire(transparent);
        }

        private void OnBtnRewVideo()
        {
            // The rewarded video receives the signal's Fire as its callback, and when or whether
            // it runs is up to AdsManager.
            AdsManager.ShowRewardedVideo(finishedRewardedAd.Fire);
        }
    }

    /// <summary>
    /// The level menu: a button per level, locked ones not pressable; a pressed one loads its level.
    /// </summary>
    public class MenuStateLevelChoose : MenuState
    {
        public class Factory : Factory<MenuStateLevelChoose> { }

        [Serializable]
        public class Settings
        {
        }

        [Serializable]
        public class SceneObjSettings
        {
            public GameObject panel;
            public Transform levelButtons;
        }

        private readonly SceneObjSettings scene;
        private readonly LoadChoosenLevelSignal.Trigger loadLevel;

        public MenuStateLevelChoose(SceneObjSettings scene, LoadChoosenLevelSignal.Trigger loadLevel) : base(scene.panel)
        {
            this.scene = scene;
            this.loadLevel = loadLevel;
        }

        public override void Initialize()
        {
            base.Initialize();
            // The buttons refresh every time this menu opens, so their locks follow progress made
            // since it was last shown.
            foreach (BtnChooseLevel button in scene.levelButtons.GetComponentsInChildren<BtnChooseLevel>())
                button.Refresh();
            MenuEvents.OnBtnLevelLoad += OnBtnLevelLoad;
        }

        public override void Dispose()
        {
            MenuEvents.OnBtnLevelLoad -= OnBtnLevelLoad;
            base.Dispose();
        }

        private void OnBtnLevelLoad(Text levelNumber)
        {
            // The button's label must be a plain integer, because int.Parse throws otherwise; a
            // label "12" fires the load with 12.
            loadLevel.Fire(int.Parse(levelNumber.text));
        }
    }

    /// <summary>
    /// The completed level: next level or play it again. Every rateEveryLevels completions it asks
    /// for a rating first, until the player has rated or declined.
    /// </summary>
    public class MenuStateLevelComplete : MenuState
    {
        public class Factory : Factory<MenuStateLevelComplete> { }

        [Serializable]
        public class Settings
        {
            /// <summary>
            /// With 5, completion counts of 5, 10, 15 and so on ask for a rating, and a count of 0
            /// also divides evenly.
            /// </summary>
            public int rateEveryLevels = 5;
        }

        [Serializable]
        public class SceneObjSettings
        {
            public GameObject panel;
            public Text levelText;
        }

        private readonly Settings settings;
        private readonly SceneObjSettings scene;
        private readonly MenuHandler menuHandler;
        private readonly GameController gameController;
        private readonly NextLevelSignal.Trigger nextLevel;
        private readonly RestartSignal.Trigger restart;

        public MenuStateLevelComplete(Settings settings, SceneObjSettings scene, MenuHandler menuHandler, GameController gameController,
            NextLevelSignal.Trigger nextLevel, RestartSignal.Trigger restart) : base(scene.panel)
        {
            this.settings = settings;
            this.scene = scene;
            this.menuHandler = menuHandler;
            this.gameController = gameController;
            this.nextLevel = nextLevel;
            this.restart = restart;
        }

        public override void Initialize()
        {
            base.Initialize();
            scene.levelText.text = "Level " + gameController.CurrentLevel;
            MenuEvents.OnBtnNextLevel += nextLevel.Fire;
            MenuEvents.OnBtnRestart += OnBtnRestart;
            // The PreviousState check stops a loop. Rate returns here through ChangeState, which
            // records Rate as previous, so the prompt isn't reopened at once. 'Later' doesn't set
            // Rated, so the prompt comes back at the next qualifying count.
            if (menuHandler.PreviousState != MenuStates.Rate && !popStar.Config.SharedConfig.Rated
                && PrefsCenter.LevelsCompleteQTY % settings.rateEveryLevels == 0)
                menuHandler.ChangeState(MenuStates.Rate);
        }

        public override void Dispose()
        {
            MenuEvents.OnBtnNextLevel -= nextLevel.Fire;
            MenuEvents.OnBtnRestart -= OnBtnRestart;
            base.Dispose();
        }

        private void OnBtnRestart()
        {
            // The state switches before the restart fires, as with MenuHandler's back button.
            menuHandler.ChangeState(MenuStates.InGame);
            restart.Fire();
        }
    }

    /// <summary>
    /// Asks for a rating: yes rates through the activity, no never asks again, later asks next
    /// time; each returns to the completed level.
    /// </summary>
    public class MenuStateRate : MenuState
    {
        public class Factory : Factory<MenuStateRate> { }

        private readonly MenuHandler menuHandler;

        /// <summary>
        /// Takes its panel from MenuHandler's scene settings rather than from settings of its own.
        /// </summary>
        public MenuStateRate(MenuHandler.SceneObjSettings scene, MenuHandler menuHandler) : base(scene.ratePanel)
        {
            this.menuHandler = menuHandler;
        }

        public override void Initialize()
        {
            base.Initialize();
            MenuEvents.OnBtnRateYes += OnBtnRateYes;
            MenuEvents.OnBtnRateLater += Back;
            MenuEvents.OnBtnRateNo += OnBtnRateNo;
        }

        public override void Dispose()
        {
            MenuEvents.OnBtnRateYes -= OnBtnRateYes;
            MenuEvents.OnBtnRateLater -= Back;
            MenuEvents.OnBtnRateNo -= OnBtnRateNo;
            base.Dispose();
        }

        private void OnBtnRateYes()
        {
            // Rated is set before the Android call, so the prompt stays off even if that call
            // throws.
            popStar.Config.SharedConfig.Rated = true;
            // AndroidJavaClass reaches the Java side only on an Android device; the using blocks
            // release the Java references after the call.
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Invokes a GoRate method on the current activity with 1 as its argument.
                    activity.Call("GoRate", 1);
                }
            }
            Back();
        }

        private void OnBtnRateNo()
        {
            popStar.Config.SharedConfig.Rated = true;
            Back();
        }

        private void Back()
        {
            menuHandler.ChangeState(MenuStates.LevelComplete);
        }
    }
}
