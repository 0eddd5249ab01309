/*
 * Drives a game-selection menu. Each public Go method is a button handler that plays the click
 * sound when a Sound instance exists. Most then start a coroutine that waits 0.3 seconds, logs a
 * Umeng page and loads a scene asynchronously. GoSudoku, GoDrawLine, GoUnrollBall, GoFillBlocks
 * and GoOneLine write the game name, required level and coin price into static fields. They open
 * the game when PlayerPrefs allows it and otherwise spawn an unlock panel. GoUnLockGame later
 * spends coins using those same statics, so it relies on one of these gates having run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonEliminate : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance. GoShapes1010 sets it and EliminateGame reads it after the delay,
    /// where 1 and 2 choose the analytics page name.
    /// </summary>
    public static int gameMode;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Builds the mode panel from a Resources prefab right away, without the delay coroutine, and
    /// hangs it under the object named Canvas.
    /// </summary>
    public void GoEliminate()
    {
        if (Sound.instance)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
        }
        GameObject popstarPanel = (GameObject)Instantiate(Resources.Load("Prefabs/EliminateMode"));
        popstarPanel.name = "EliminatePage";

        // When IsChinese equals 2, the four button labels are overwritten with English names; any
        // other value keeps the prefab's own text.
        if (popStar.Config.SharedConfig.IsChinese == 2)
        {
            popstarPanel.transform.Find("popstar").transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = "Popstar";
            popstarPanel.transform.Find("tetris").transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = "Tetris";
            popstarPanel.transform.Find("game1010").transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = "Game1010";
            popstarPanel.transform.Find("hexaShape").transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = "Hexa";
        }

        // The parent is set first so the scale and position that follow are local to the Canvas.
        popstarPanel.transform.parent = GameObject.Find("Canvas").transform;
        popstarPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        popstarPanel.transform.localPosition = new Vector3(0, 0, 1f);

        // Tall screens get a smaller panel. For 2340x1080 the ratio is about 2.17, above 2.1, so
        // scale drops to 0.8, x moves to -10 and z resets to 0. A 1920x1080 screen (1.78) keeps
        // scale 1.
        if (Screen.height * 1.0f / Screen.width > 2.1f)
        {
            popstarPanel.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            popstarPanel.transform.localPosition = new Vector3(-10, popstarPanel.transform.localPosition.y, 0);
        }
    }
    public void GoPopstar()
    {
        if (Sound.instance)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
        }
        StartCoroutine(PopstarGame());
    }
    /// <summary>
    /// The 0.3-second wait lets the click sound start before the scene load begins; the other game
    /// coroutines reuse the same pattern.
    /// </summary>
    IEnumerator PopstarGame()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.PageBegin("PopstarGame");
        SceneManager.LoadSceneAsync("PopStar");
    }
    public void GoColorLines()
    {
        if (Sound.instance)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
        }
        StartCoroutine(ColorLinesGame());
    }
    IEnumerator ColorLinesGame()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.PageBegin("ColorLinesGame");
        SceneManager.LoadSceneAsync("ColorLinesPlayground");
    }

    /// <summary>
    /// Both branches perform the same steps, so any mode value is stored and leads to MainScene;
    /// only the analytics page differs.
    /// </summary>
    public void GoShapes1010(int mode)
    {
        if (mode == 1)
        {
            if (Sound.instance)
            {
                Sound.instance.PlayButton(Sound.Button.Default);
            }
            gameMode = mode;
            StartCoroutine(EliminateGame());
        }
        else
        {
            if (Sound.instance)
            {
                Sound.instance.PlayButton(Sound.Button.Default);
            }
            gameMode = mode;
            StartCoroutine(EliminateGame());
        }

    }
    IEnumerator EliminateGame()
    {
        yield return new WaitForSeconds(0.3f);
        // A gameMode other than 1 or 2 logs no page event but still loads MainScene.
        if (gameMode == 1)
        {
            Umeng.Analytics.PageBegin("HexaEliminateGame");
        }
        else if (gameMode == 2)
        {
            Umeng.Analytics.PageBegin("Game1010");
        }
        SceneManager.LoadSceneAsync("MainScene");
    }

    public void GoHexShapes()
    {
        if (Sound.instance)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
        }
        StartCoroutine(HexShapeGame());
    }
    IEnumerator HexShapeGame()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.PageBegin("HexShapeGame");
        SceneManager.LoadSceneAsync("SelectWorld");
    }

    public void GoUnblock()
    {
        if (Sound.instance)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
        }
        StartCoroutine(UnblockGame());
    }
    IEnumerator UnblockGame()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.PageBegin("UnblockGame");
        SceneManager.LoadSceneAsync("Klotski/_Scenes/SelectWorld");

    }
    public void GoPushSquare()
    {
        if (Sound.instance)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
        }
        // isFirstPushSquare works as a one-time pass. While it is true the scene opens, and
        // ShowPushSquare then clears it, so later taps show the native alert instead.
        if (!popStar.Config.SharedConfig.isFirstPushSquare)
        {
            TheNextFlow.UnityPlugins.MobileNativePopups.OpenAlertDialog(
                        "限时活动",
                        "推箱子模式为限时活动，请明天再来哟！！！", "重启", "好的",
                        () =>
                        {
                            // The confirm callback reaches the current Unity Android activity
                            // through JNI and calls its doRestart method with the argument 200.
                            // AndroidJavaClass only works in an Android player.
                            using (AndroidJavaClass UnityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                            {
                                using (AndroidJavaObject CurActivity = UnityClass.GetStatic<AndroidJavaObject>("currentActivity"))
                                {
                                    CurActivity.Call("doRestart", new object[] { 200});
                                }
                            }

                            return;
                        },
                       () =>
                       {
                           return;
                       }
                    );

        }
        else
        {
            StartCoroutine(ShowPushSquare());
        }

    }
    IEnumerator ShowPushSquare()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.PageBegin("PushSquareGame");
        SceneManager.LoadSceneAsync("PushSquares/PushTheSquares_Scene");
        // The flag is cleared in the same frame the load is requested, because LoadSceneAsync
        // returns without waiting for the scene.
        popStar.Config.SharedConfig.isFirstPushSquare = false;
    }
    /// <summary>
    /// Shows only a one-button native alert announcing a coming game; nothing is loaded.
    /// </summary>
    public void GoUnknow()
    {
        if (Sound.instance)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
        }

        TheNextFlow.UnityPlugins.MobileNativePopups.OpenAlertDialog(
                        "一笔画游戏",
                        "一笔画游戏即将开启，敬请期待。", "好的",
                         () =>
                         {
                             return;
                         }
                        );
    }

    public void GoMoreGame()
    {
        if (Sound.instance)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
        }
        StartCoroutine(MoreGame());
    }
    IEnumerator MoreGame()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.PageBegin("MoreGame");
        SceneManager.LoadSceneAsync("MoreGame");
    }
    /// <summary>
    /// Waits 0.2 seconds, then destroys the GameObject this component is on, which closes the
    /// panel.
    /// </summary>
    public void closeEliminate()
    {
        StartCoroutine(close());
    }
    IEnumerator close()
    {
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }



    public void GoRegister()
    {
        if (Sound.instance)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
        }
        StartCoroutine(DoRegister());
    }
    /// <summary>
    /// Register and store panels are built like the eliminate panel, but after the delay. They log
    /// a Umeng event instead of a page and use fixed scales of 1.2 and 0.9.
    /// </summary>
    IEnumerator DoRegister()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.Event("RegisterPage");
        GameObject registerPanel = (GameObject)Instantiate(Resources.Load("Prefabs/NewRegisterPage"));
        registerPanel.name = "RegisterPage";
        registerPanel.transform.parent = GameObject.Find("Canvas").transform;
        registerPanel.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        registerPanel.transform.localPosition = new Vector3(0, 0, 1f);
    }

    public void GoStore()
    {
        if (Sound.instance)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
        }
        StartCoroutine(DoStore());
    }
    IEnumerator DoStore()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.Event("StorePage");
        GameObject storePanel = (GameObject)Instantiate(Resources.Load("Prefabs/StorePage"));
        storePanel.name = "StorePage";
        storePanel.transform.parent = GameObject.Find("Canvas").transform;
        storePanel.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        storePanel.transform.localPosition = new Vector3(0, 0, 1f);
    }
    /// <summary>
    /// Gate pattern shared with the next four handlers. It writes gameName, the coin price and the
    /// required level into the statics, and debug builds drop the level to 1. The game opens if
    /// playerlevel reaches that level, the per-game PlayerPrefs key equals 1, or AllUnLock equals
    /// 1; otherwise the unlock panel shows the same values. For example, playerlevel 25 opens
    /// DrawLine (10) and UnrollBall (20), but FillBlocks asks for level 30 or 400 coins.
    /// </summary>
    public void GoSudoku()
    {
        gameName = "数独";
        level = 40;
        if (popStar.Config.SharedConfig.IsDebug)
        {
            level = 1;
        }
        count = 650;
        {
            if (PlayerPrefs.GetInt("playerlevel") >= level ||
                  PlayerPrefs.GetInt(gameName) == 1||
                    PlayerPrefs.GetInt("AllUnLock") == 1)
            {
                if (Sound.instance)
                {
                    Sound.instance.PlayButton(Sound.Button.Default);
                }
                StartCoroutine(SudokuGame());
            }
            else
            {
                UnLockGameButon();
                return;
            }
        }

    }

    /// <summary>
    /// Static price shared by all instances; GoUnLockGame deducts whichever amount the last gate
    /// wrote.
    /// </summary>
    static int count;
    IEnumerator SudokuGame()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.PageBegin("Sudoku");
        SceneManager.LoadSceneAsync("Sudoku");
    }
    public void GoDrawLine()
    {
        gameName = "连线";
        count = 250;
        level = 10;
        if (popStar.Config.SharedConfig.IsDebug)
        {
            level = 1;
        }
        if (PlayerPrefs.GetInt("playerlevel") >= level || PlayerPrefs.GetInt(gameName) == 1 ||
                PlayerPrefs.GetInt("AllUnLock") == 1)
        {
            if (Sound.instance)
            {
                Sound.instance.PlayButton(Sound.Button.Default);
            }
            StartCoroutine(DrawLineGame());
        }
        else
        {
            UnLockGameButon();
            return ;
        }
    }
    IEnumerator DrawLineGame()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.PageBegin("DrawLineGame");
        // Background music is stopped before the Missions scene loads.
        Music.instance.Stop();
        SceneManager.LoadSceneAsync("Missions");
    }
    public void GoUnrollBall()
    {
        gameName = "滚球";
        count = 300;
        level = 20;
        if (popStar.Config.SharedConfig.IsDebug)
        {
            level = 1;
        }
        if (PlayerPrefs.GetInt("playerlevel") >= level || PlayerPrefs.GetInt(gameName) == 1 ||
                PlayerPrefs.GetInt("AllUnLock") == 1)
        {
            if (Sound.instance)
            {
                Sound.instance.PlayButton(Sound.Button.Default);
            }
            StartCoroutine(UnrollBallGame());
        }
        else
        {
            UnLockGameButon();
            return;
        }

    }
    IEnumerator UnrollBallGame()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.PageBegin("UnrollBallGame");
        // Sets UnrollBall's currentMode to Star before requesting the scene, so the value is
        // already in place when that scene starts.
        UnrollBall.Prefs.currentMode = "Star";
        SceneManager.LoadSceneAsync("SelectWorldball");
    }
    public void GoFillBlocks()
    {
        gameName = "填方块";
        count = 400;
        level = 30;
        if (popStar.Config.SharedConfig.IsDebug)
        {
            level = 1;
        }
        if (PlayerPrefs.GetInt("playerlevel") >= level || PlayerPrefs.GetInt(gameName) == 1 ||
                PlayerPrefs.GetInt("AllUnLock") == 1)
        {
            if (Sound.instance)
            {
                Sound.instance.PlayButton(Sound.Button.Default);
            }
            StartCoroutine(ShowFillBlocks());
        }
        else
        {
            UnLockGameButon();
            return;
        }
    }
    IEnumerator ShowFillBlocks()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.PageBegin("FillBlocksGame");
        SceneManager.LoadSceneAsync("startScene");
    }
    public void GoOneLine()
    {
        gameName = "一笔画";
        count = 500;
        level = 35;
        if (popStar.Config.SharedConfig.IsDebug)
        {
            level = 1;
        }
        if (PlayerPrefs.GetInt("playerlevel") >= level || PlayerPrefs.GetInt(gameName) == 1 ||
                PlayerPrefs.GetInt("AllUnLock") == 1)
        {
            if (Sound.instance)
            {
                Sound.instance.PlayButton(Sound.Button.Default);
            }
            StartCoroutine(OneLine());
        }
        else
        {
            UnLockGameButon();
            return;
        }
    }
    IEnumerator OneLine()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.PageBegin("OneLine");
        SceneManager.LoadSceneAsync("LevelSelection");
        // The mode is set in the same frame as the async load request, before LevelSelection
        // activates. global:: is needed because the coroutine named OneLine hides the OneLine
        // namespace here.
        global::OneLine.UIController.mode = global::OneLine.UIController.UIMODE.OPENPLAYSCREEN;
    }
    /// <summary>
    /// gameName serves both as the PlayerPrefs key that marks a game unlocked and as the name shown
    /// in the unlock prompt.
    /// </summary>
    static string gameName;
    static int level;
    /// <summary>
    /// Spends the price from the last gate call. With 650 coins set for Sudoku and 700 owned,
    /// MyCoin drops to 50 and the game's key is set to 1 so the gate passes next time. The buy
    /// child is then hidden and the panel is destroyed after 1 second. With too few coins only the
    /// Text child changes and the panel stays.
    /// </summary>
    public void GoUnLockGame()
    {
        if (popStar.Config.SharedConfig.MyCoin >= count)
        {
            popStar.Config.SharedConfig.MyCoin -= count;
            PlayerPrefs.SetInt(gameName, 1);
            gameObject.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = "解锁成功";
            gameObject.transform.Find("buy").gameObject.SetActive(false);
            StartCoroutine(unlockgame());
        }
        else
        {
            gameObject.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = "金币不足";
            return;
        }
    }
    IEnumerator unlockgame()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
    /// <summary>
    /// Spawns the unlock prompt under the Canvas and builds its text from the static level, count
    /// and gameName written by the calling gate.
    /// </summary>
    void UnLockGameButon()
    {
        GameObject unlockPanel = (GameObject)Instantiate(Resources.Load("Prefabs/UnLockGame"));
        unlockPanel.name = "UnLockGame";
        unlockPanel.transform.parent = GameObject.Find("Canvas").transform;
        unlockPanel.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = "需要" +level + "级或花费"+ count + "金币才能解锁" + gameName;
        unlockPanel.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        unlockPanel.transform.localPosition = new Vector3(0, 0, 1f);
    }
    /// <summary>
    /// Destroys this component's GameObject at once, unlike closeEliminate's 0.2-second delay.
    /// </summary>
    public void goBack()
    {
        Destroy(gameObject);
    }
    public void GoPlumber()
    {
        if (Sound.instance)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
        }
        StartCoroutine(PlumberGame());
    }
    IEnumerator PlumberGame()
    {
        yield return new WaitForSeconds(0.3f);
        Umeng.Analytics.PageBegin("Plumber");

        SceneManager.LoadSceneAsync("PipeOut_HomeScene");
    }
}
