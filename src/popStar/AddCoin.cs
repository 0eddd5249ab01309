/*
 * Credits a coin purchase. UpdateCoin adds PopStarGamePlay.Instance.coin2buy to the saved coins
 * when it is 888, 3888, 8888 or 28888, reports the purchase to Umeng and refreshes the label.
 */
using UnityEngine;



namespace popStar
{
    public class AddCoin : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public UILabel myCoin;

        public void UpdateCoin(string msg)
        {
            if (PopStarGamePlay.Instance.coin2buy == 888)
            {
                Config.SharedConfig.MyCoin += 888;
            }

            if (PopStarGamePlay.Instance.coin2buy == 3888)
            {
                Config.SharedConfig.MyCoin += 3888;
            }
            if (PopStarGamePlay.Instance.coin2buy == 8888)
            {
                Config.SharedConfig.MyCoin += 8888;
            }
            if (PopStarGamePlay.Instance.coin2buy == 28888)
            {
                Config.SharedConfig.MyCoin += 28888;
            }

            // Integer division reports coin2buy/100, so 3888 becomes 38. Amounts outside the four
            // packs add no coins but are still reported.
            Umeng.GA.Buy("金币", PopStarGamePlay.Instance.coin2buy / 100, PopStarGamePlay.Instance.coin2buy / 100);
            Umeng.Analytics.Event("buyCoin");
            Debug.Log("mycoin="+ Config.SharedConfig.MyCoin);
            myCoin.text = Config.SharedConfig.MyCoin.ToString();
        }
    }
}
