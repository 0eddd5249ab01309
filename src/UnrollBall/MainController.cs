/*
 * Runs the play scene: at start it loads the level chosen in Prefs into the Board, marks it as the
 * continue-play target, moves header elements for a few screen shapes, starts music, may offer a
 * rating prompt and may start a banner ad. OnComplete records progress, and OnBallToGoal shows the
 * win dialog after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnrollBall.Bravivio;
using System;
using System.Security.Cryptography;
using UnrollBall;

namespace UnrollBall
{
    public class MainController : BaseController
    {
        /// <summary>
        /// Assigned in Awake, so other components can reach the controller once it has awoken; the
        /// most recently awoken instance wins.
        /// </summary>
        public static MainController instance;


        /// <summary>
        /// Starts false and is set to true only by OnComplete; nothing here resets it.
        /// </summary>
        public bool isComplete = false;
        static Timer.Task aop;
        
        protected override void Awake()
        {
            base.Awake();
            instance = this;
        }
        protected override void Start()
        {
            // Removes the object tagged ddol before base start-up and level loading run.
            Destroy(GameObject.FindGameObjectWithTag("ddol"));
            base.Start();

            Level level = Utils.GetLevel(Prefs.currentMode, Prefs.currentWorld, Prefs.currentLevel);
            Board.instance.LoadLevel(level);

            // Continue-play points at this level as soon as it starts, so leaving mid-level
            // resumes here; OnComplete moves it forward.
            Prefs.continuePlayMode = Prefs.currentMode;
            Prefs.continuePlayWorld = Prefs.currentWorld;
            Prefs.continuePlayLevel = Prefs.currentLevel;

            // Ratios are height over width: 1280x800 gives 1.6 and 2160x1080 gives 2.0, each
            // matched within 0.01, while 2340x1080 gives about 2.167, above 2.165. At most one
            // block applies, and other ratios keep the scene layout. Header children are found by
            // index, so reordering them breaks these offsets.
            if (Mathf.Abs((float)Screen.height / Screen.width - 1.6f) < 0.01)
            {
                var header = GameObject.Find("Header");
                header.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(-231, 40, 0);
                header.transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector3(230, 1.21f, 0);
                header.transform.GetChild(5).GetComponent<RectTransform>().anchoredPosition = new Vector3(230, 85, 0);
                header.transform.GetChild(4).transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(-48.4f, -1.1f, 0);
                header.transform.GetChild(4).transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector3(86.5f, -1.1f, 0);
            }
            if (Mathf.Abs((float)Screen.height / Screen.width - 2f) < 0.01)
            {
                var header = GameObject.Find("Header");
                header.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(-181, 40, 0);

                header.transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector3(185, 0, 0);
                header.transform.GetChild(5).GetComponent<RectTransform>().anchoredPosition = new Vector3(190, 89, 0);
                header.transform.GetChild(4).transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(-34.7f, -1.1f, 0);
                header.transform.GetChild(4).transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector3(72.3f, -1.1f, 0);
            }
            if ((float)Screen.height / Screen.width > 2.165f)
            {
                var header = GameObject.Find("Header");
                header.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(-170, 40, 0);
                header.transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector3(165, 0, 0);
                header.transform.GetChild(5).GetComponent<RectTransform>().anchoredPosition = new Vector3(168, 89, 0);
                header.transform.GetChild(4).transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector3(-31.3f, -1.1f, 0);
                header.transform.GetChild(4).transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector3(69.1f, -1.1f, 0);
            }
            Utils.SetMusic();

            AskRate();
            // The banner starts only when Config.IsFirst is false and the shared ad status is
            // Show.
            if (popStar.Config.IsFirst == false && popStar.Config.SharedConfig.AdStatus == AdStatus.Show)
            {
                AdsManager.InitBanner();
            }
        }
        public void AskRate()
        {
            if (!popStar.Config.SharedConfig.Rated)
            {
                // The integer Random.Range excludes 100, so total runs from 0 to 99 and total < 10
                // fires about one time in ten, and only past level 5 when AskBought is false.
                int total = UnityEngine.Random.Range(0, 100);
                if (total < 10&&Prefs.currentLevel>5&&!popStar.Config.SharedConfig.AskBought)
                {
                    var go = (GameObject)Instantiate(Resources.Load("Prefabs/RateIt"));
                    go.transform.parent = GameObject.Find("Canvas").transform;
                    go.name = "RateIt";
                    // Setting transform.parent keeps the world scale, so the local scale is reset
                    // to 1 after joining the canvas.
                    go.transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }
        public void OnComplete()
        {
            isComplete = true;
            popStar.Config.SharedConfig.SuccessCount++;
            // Progress advances only when the player beats the furthest unlocked level; replaying
            // an earlier level leaves unlockedLevel and the next world alone.
            if (Prefs.currentLevel == Prefs.unlockedLevel)
            {
                Prefs.unlockedLevel++;
                // 已经通关该world最后一个level
                if (Prefs.currentLevel == Const.NUMLEVEL - 1)
                {
                    int nextWorld = Prefs.currentWorld + 1;
                    Prefs.UnlockWorld(Prefs.currentMode, nextWorld);
                }
                Debug.Log("2");
                Hexa_Puzzle.FirstSceneController.instance.PlayerLevel();
            }
            // 更新 continue play
            Prefs.continuePlayMode = Prefs.currentMode;
            // Index Const.NUMLEVEL - 1 is the last level of a world. If it were 20, finishing
            // level 19 of world 1 would continue at world 2 level 0, and finishing level 5 would
            // continue at level 6.
            if (Prefs.currentLevel == Const.NUMLEVEL - 1)
            {
                Prefs.continuePlayWorld = Prefs.currentWorld + 1;
                Prefs.continuePlayLevel = 0;
            }
            else
            {
                Prefs.continuePlayWorld = Prefs.currentWorld;
                Prefs.continuePlayLevel = Prefs.currentLevel + 1;
            }
        }
        public void OnBallToGoal()
        {
            // Waits 0.5 s, then replaces the current dialog with the Win dialog and plays the win
            // sound; it does not call OnComplete.
            Timer.Schedule(this, 0.5f, () => 
            {
                DialogController.instance.ShowDialog(DialogType.Win, DialogShow.REPLACE_CURRENT);
                Sound.instance.Play(Sound.Others.Win);
            });
        }
    }
}
