/*
 * Keeps the Sudoku panels as a stack. Push pauses the old top and enters the new one; pop exits
 * the top and resumes the one below, so only the top panel takes clicks. Panels are cached by type
 * after their first creation, so each prefab is made and fitted to the screen at most once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sudoku
{
    /// <summary>
    /// The panel stack. A panel's prefab is made once, on its first push, and fitted to the
    /// screen; the top panel alone receives the back key.
    /// </summary>
    public class UIManager
    {
        private readonly GameFacade facade;
        private readonly Transform canvas;
        private readonly Dictionary<UIPanelType, BasePanel> panelDict = new Dictionary<UIPanelType, BasePanel>();
        private readonly Stack<BasePanel> panelStack = new Stack<BasePanel>();

        public UIManager(GameFacade facade, Transform canvas)
        {
            this.facade = facade;
            this.canvas = canvas;
        }

        public BasePanel PushPanel(UIPanelType panelType)
        {
            // The old top stays on the stack, only paused, so a later pop can resume it.
            if (panelStack.Count > 0)
            {
                panelStack.Peek().OnPause();
            }
            BasePanel panel = GetPanel(panelType);
            panelStack.Push(panel);
            panel.OnEnter();
            return panel;
        }

        public void PopPanel()
        {
            if (panelStack.Count == 0)
            {
                // Popping an empty stack does nothing.
                return;
            }
            panelStack.Pop().OnExit();
            if (panelStack.Count > 0)
            {
                panelStack.Peek().OnResume();
            }
        }

        public void GoBack()
        {
            if (panelStack.Count > 0)
            {
                panelStack.Peek().GoBack();
            }
        }

        private BasePanel GetPanel(UIPanelType panelType)
        {
            // TryGet gives null for a type not made yet.
            BasePanel panel = panelDict.TryGet(panelType);
            if (panel == null)
            {
                panel = Object.Instantiate(Resources.Load<GameObject>("Sudoku/Panels/" + panelType), canvas).GetComponent<BasePanel>();
                // Init runs before the screen hooks, so they can already use the canvas group, the
                // facade and the manager.
                panel.Init(facade, this);
                panel.PadScreen();
                // The same screen shapes the panels test for themselves: 16:10 and taller than 19.5:9.
                float ratio = Screen.height * 1f / Screen.width;
                // Example: 1920 by 1200 in portrait gives exactly 1.6; a 2340 by 1080 screen gives
                // about 2.167, which passes 2.165.
                if (Mathf.Abs(ratio - 1.6f) < 0.01f)
                {
                    panel.AdaptToTheScreen_1920_1200();
                }
                if (ratio > 2.165f)
                {
                    panel.AdaptToTheScreen_19_9();
                }
                panelDict.Add(panelType, panel);
            }
            return panel;
        }
    }
}
