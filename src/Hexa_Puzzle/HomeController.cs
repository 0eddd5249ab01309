/*
 * Home-screen handlers. OnClick plays the button sound for any index, and OnDailyGiftReached shows
 * the daily gift dialog after a 0.5-second timer, replacing any open dialog.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hexa_Puzzle
{
    public class HomeController : BaseController
    {
        const int FACEBOOK = 0;

        public void OnClick(int index)
        {
            switch (index)
            {
                case FACEBOOK:
              
                    break;
            }
            Sound.instance.PlayButton(Sound.Button.Default);
        }

        public void OnDailyGiftReached()
        {
            Timer.Schedule(this, 0.5f, delegate () {
                DialogController.instance.ShowDialog(DialogType.DailyGift, DialogShow.REPLACE_CURRENT);
            });
        }
    }
}
