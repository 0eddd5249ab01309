/*
 * Runs the world-select scene: it may rename the four world items in English, slides every item in
 * from the right one after another, and may start a banner ad. UpdateUI refreshes each item on
 * request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnrollBall.Bravivio;

namespace UnrollBall
{
    public class WorldController : BaseController
    {
        public RectTransform rootCanvas;
        public Transform scrollContent;

        public static WorldController instance;
        protected override void Awake()
        {
            base.Awake();
            // Exposes the controller through a static field; the last awakened instance wins.
            instance = this;
        }
        protected override void Start()
        {
            base.Start();
            // Only the value 2 swaps in English names; other values keep the scene's text. The
            // four items are found by name, so renaming them breaks this.
            if (popStar.Config.SharedConfig.IsChinese == 2)
            {
                GameObject.Find("World_Item").transform.Find("WorldName").GetComponent<Text>().text = "Beginner";
                GameObject.Find("World_Item1").transform.Find("WorldName").GetComponent<Text>().text = "Junior";
                GameObject.Find("World_Item2").transform.Find("WorldName").GetComponent<Text>().text = "Advanced";
                GameObject.Find("World_Item3").transform.Find("WorldName").GetComponent<Text>().text = "Master";
            }
            foreach (Transform item in scrollContent)
            {
                // Each item is moved one canvas width to the right, off screen, so that
                // ItemAnimation can slide it back.
                item.localPosition = new Vector3(rootCanvas.rect.width, item.localPosition.y, 0);
            }
            StartCoroutine(ItemAnimation());
            if (popStar.Config.IsFirst == false && popStar.Config.SharedConfig.AdStatus == AdStatus.Show)
            {
                AdsManager.InitBanner();
            }
        }
        IEnumerator ItemAnimation()
        {
            // The items stay off screen for 0.1 s before the first slide starts.
            yield return new WaitForSeconds(0.1f);

            foreach (Transform item in scrollContent)
            {
                // Each item returns to local x = 0 over 0.25 s while keeping its own y.
                iTween.MoveTo(item.gameObject, iTween.Hash(
                    "position", new Vector3(0, item.localPosition.y, 0),
                    "isLocal", true,
                    "time", 0.25f
                ));
                // Starting the slides 0.05 s apart staggers them, so four items begin at 0.1,
                // 0.15, 0.2 and 0.25 s.
                yield return new WaitForSeconds(0.05f);
            }
        }

        /// <summary>
        /// Forwards the refresh to every child of scrollContent; each child needs a WorldItem
        /// component.
        /// </summary>
        public void UpdateUI()
        {
            foreach (Transform item in scrollContent)
            {
                item.GetComponent<WorldItem>().UpdateUI();
            }
        }
    }
}
