/*
 * Shows the in-game pause menu over a game panel that registers itself through InjectGamePanel.
 * Entering is deferred one frame by a coroutine. After that frame the panel moves to the end of
 * its sibling list, so it renders above the game, and it may show an interstitial ad. Its buttons
 * pop one, two or three panels off the UI stack, or pop the pause panel and restart the injected
 * game panel for the mode the facade reports.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Sudoku
{
    public class PausePanel : BasePanel
    {
        private BasePanel currentGamePanel;


        void Awake()
        {
            transform.Find("ButtonBox/GoHome_btn").GetComponent<Button>().onClick.AddListener(GoHome_btnOnClick);
            transform.Find("ButtonBox/Continue_btn").GetComponent<Button>().onClick.AddListener(Continue_btnOnClick);
            transform.Find("ButtonBox/GoLevelSelection_btn").GetComponent<Button>().onClick.AddListener(GoLevelSelection_btnOnClick);
            transform.Find("ButtonBox/Replay_btn").GetComponent<Button>().onClick.AddListener(Replay_btnOnClick);
        }
        
        public override void OnEnter()
        {
            StartCoroutine("Enter");
        }

        IEnumerator Enter() {

            // One frame passes after the push before SetAsLastSibling puts the panel last among
            // its siblings, the position drawn on top.
            yield return null;
            transform.SetAsLastSibling();
            base.OnEnter();
            if (!popStar.Config.IsFirst && popStar.Config.SharedConfig.AdStatus == 2)
            {
                AdsManager.SHowIntl("SudokuPausePanel");
            }

        }


        //押入暂停的关卡的UI界面
        public void InjectGamePanel(BasePanel gamePanel)
        {
            currentGamePanel = gamePanel;
        }

        private void GoHome_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            // Three pops remove this pause panel and then the two panels beneath it on the stack.
            uIMng.PopPanel();
            uIMng.PopPanel();
            uIMng.PopPanel();
            
           
            
        }

        private void Continue_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            uIMng.PopPanel();
        }

        private void GoLevelSelection_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            uIMng.PopPanel();
            uIMng.PopPanel();
           
        }

        private void Replay_btnOnClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            switch (facade.GetCurrentGameType())
            {
                // With no mode recorded nothing happens, and the pause panel stays open.
                case GameType.None:
                    break;
                case GameType.Sudoku_Four:
                    Sudoku_Four_GamePanel sudoku_Four_GamePanel = currentGamePanel as Sudoku_Four_GamePanel;
                    // The pause panel is popped first, so the game panel is back on top before its
                    // level is reloaded and its timer restarted.
                    uIMng.PopPanel();
                    sudoku_Four_GamePanel.Replay_btnOnClick();
                    break;
                case GameType.Sudoku_Six:
                    Sudoku_Six_GamePanel sudoku_Six_GamePanel = currentGamePanel as Sudoku_Six_GamePanel;
                    uIMng.PopPanel();
                    sudoku_Six_GamePanel.Replay_btnOnClick();
                    break;
                case GameType.Sudoku_Nine:
                    Sudoku_Nine_GamePanel sudoku_Nine_GamePanel = currentGamePanel as Sudoku_Nine_GamePanel;
                    uIMng.PopPanel();
                    sudoku_Nine_GamePanel.Replay_btnOnClick();
                    break;
            }
            
           
        }

        
    }
}
