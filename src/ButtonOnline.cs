/*
 * Counts a player's online time toward tiered coin rewards and shows the time left on a label.
 * Each frame, Update adds the span since the stored start stamp to a stored carried-over span,
 * subtracts that from the target in the static times field, and displays the rest. The button
 * handler checks the reward flags in order, grants coins, clears that flag and sets the target for
 * the next tier, or else opens an alert. The handler reads the static onlineTime that Update last
 * wrote.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.UI;

public class ButtonOnline : MonoBehaviour
{
    public Animator animator;


    private Button btn;
    private Text text;
    public Text timeText;
    public static TimeSpan onlineTime;
    public static TimeSpan saveOnlineTime;
    /// <summary>
    /// Target for the next reward: five minutes at first, then 20 minutes and one hour as tiers are
    /// claimed. It is held only in memory.
    /// </summary>
    public static TimeSpan times = new TimeSpan(0, 5, 0);



    // Use this for initialization
    void Start()
    {
        btn = transform.GetComponent<Button>();
        text = transform.GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // The saved value holds the date with the clock time, so a session past midnight still
        // counts up. Time saved earlier is then added on.
        onlineTime = DateTime.Now -
                     DateTime.ParseExact(PlayerPrefs.GetString("OnlineTime"), "yyyy-MM-dd HH:mm:ss",
                         CultureInfo.CurrentCulture);
        saveOnlineTime = TimeSpan.Parse(PlayerPrefs.GetString("saveOnlineTime"));
        onlineTime = onlineTime.Add(saveOnlineTime);
        TimeSpan timeLeft = times - onlineTime;
        // Drops the fraction of a second by text, so 00:01:59.2500000 becomes 00:01:59 and
        // -00:00:03.5 becomes -00:00:03.
        timeLeft = TimeSpan.Parse(Regex.Replace(timeLeft.ToString(), @"\.\d+$", string.Empty));
        if (timeLeft < new TimeSpan(00, 00, 00))
        {
            timeLeft = new TimeSpan(00, 00, 00);
        }
        timeText.text = timeLeft.ToString();
    }



    public void OnOnlineBtn()
    {
        if (PlayerPrefs.GetInt("reward1") == 1 && onlineTime.TotalMinutes >= 5)
        {
            //奖金在线领取
            animator.SetTrigger("open");
            text.text = "+5";
            popStar.Config.SharedConfig.MyCoin += 5;
            PlayerPrefs.SetInt("reward1", 0);
            times = new TimeSpan(0, 20, 0);
        }
        else if (PlayerPrefs.GetInt("reward2") == 1 && onlineTime.TotalMinutes >= 20)
        {
            //奖金在线领取
            animator.SetTrigger("open");
            text.text = "+10";
            PlayerPrefs.SetInt("reward2", 0);
            popStar.Config.SharedConfig.MyCoin += 10;
            times = new TimeSpan(1, 0, 0);
        }
        else if (PlayerPrefs.GetInt("reward3") == 1 && onlineTime.TotalHours >= 1)
        {
            //奖金在线领取
            animator.SetTrigger("open");
            text.text = "+20";
            PlayerPrefs.SetInt("reward3", 0);
            popStar.Config.SharedConfig.MyCoin += 20;
            times = new TimeSpan(0, 5, 0);
        }
        else if (PlayerPrefs.GetInt("reward3") == 0)
        {
            MobileNativePopups.OpenAlertDialog("在线奖励", "所有奖励已领取完毕，请明天再来!!", "好的", () => { });
        }
        else
        {
            onlineTime = TimeSpan.Parse(Regex.Replace(onlineTime.ToString(), @"\.\d+$", string.Empty));
            MobileNativePopups.OpenAlertDialog("在线奖励", "游戏在线时长不足，请继续努力!!", "好的", () => { });
        }
    }
}
