/*
 * Scrolls the level list at start so the furthest unlocked level sits near the middle of the view,
 * and may start a banner ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnrollBall.Bravivio;

namespace UnrollBall
{
    public class SelectLevelControler : BaseController
    {
        public RectTransform scrollContent;
        public RectTransform scrollRect;

        protected override void Start()
        {
            base.Start();

            // On screens taller than 2.1 times their width, the whole scroll view is shrunk to 90
            // %.
            if ((float)Screen.height / Screen.width > 2.1f)
            {
                GameObject.Find("Scroll View").transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }
            StartCoroutine(UpdateGrid());
            if (popStar.Config.IsFirst == false && popStar.Config.SharedConfig.AdStatus == AdStatus.Show)
            {
                AdsManager.InitBanner();
            }
        }

        IEnumerator UpdateGrid()
        {
            // Waits until the end of the frame so the rect sizes and child positions read below
            // are laid out.
            yield return new WaitForEndOfFrame();

            // An unlockedLevel past the last child is clamped to that child.
            int index = Mathf.Clamp(Prefs.unlockedLevel, 0, scrollContent.childCount - 1);
            Transform unlockedLevelTransform = scrollContent.GetChild(index);
            // A child at y = -1200 in an 800-high view gives 1200 - 400 = 800, which is then kept
            // between 0 and the content height.
            float newY = -unlockedLevelTransform.localPosition.y - scrollRect.rect.height / 2;
            newY = Mathf.Clamp(newY, 0, scrollContent.rect.height);
            scrollContent.localPosition = new Vector3(scrollContent.localPosition.x, newY, scrollContent.localPosition.z);
        }
    }
}
