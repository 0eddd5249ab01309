using UnityEngine;

namespace Sudoku
{
    /// <summary>
    /// The base of every Sudoku panel. The UI manager hands each panel the facade and itself when
    /// it makes the panel; a panel stays active while hidden, its CanvasGroup showing and hiding it.
    /// </summary>
    public class BasePanel : MonoBehaviour
    {
        protected CanvasGroup canvasGroup;
        protected GameFacade facade;
        protected UIManager uIMng;

        public void Init(GameFacade facade, UIManager uIMng)
        {
            this.facade = facade;
            this.uIMng = uIMng;
            canvasGroup = GetComponent<CanvasGroup>();
        }

        //显示并接收点击
        public virtual void OnEnter()
        {
            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = true;
        }

        //被其他面板盖住时不再接收点击
        public virtual void OnPause()
        {
            canvasGroup.blocksRaycasts = false;
        }

        public virtual void OnResume()
        {
            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = true;
        }

        public virtual void OnExit()
        {
            canvasGroup.alpha = 0;
            canvasGroup.blocksRaycasts = false;
        }

        //返回键
        public virtual void GoBack()
        {
        }

        //平板屏幕
        public virtual void PadScreen()
        {
        }

        //19.5:9 屏幕
        public virtual void AdaptToTheScreen_19_9()
        {
        }

        //1920x1200 (16:10) 屏幕
        public virtual void AdaptToTheScreen_1920_1200()
        {
        }
    }
}
