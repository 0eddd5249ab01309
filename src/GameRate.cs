/*
 * Drives a rating prompt: Start swaps the background sprite and button labels for English,
 * GoodRate removes the prompt after half a second and then rewards, and CancleRate only removes
 * it. Rewarding marks the game rated, stamps the time and adds 500 coins through
 * Config.SharedConfig, which saves each value to PlayerPrefs, then calls into the Android
 * activity.
 */
using UnityEngine;
using System;
using popStar;
using UnityEngine.UI;

public class GameRate : MonoBehaviour
{
    public Sprite BgEn;

    // Use this for initialization
    void Start()
    {
        // Only an English system language yields 2; every other language keeps the prefab's art.
        if (Config.SharedConfig.IsChinese == 2)
        {
            gameObject.transform.Find("Bg").GetComponent<Image>().sprite = BgEn;
            gameObject.transform.Find("Bg").transform.Find("Yes").transform.Find("YesLabel").GetComponent<Text>().text =
                "Ok";
            gameObject.transform.Find("Bg").transform.Find("No").transform.Find("NoLabel").GetComponent<Text>().text =
                "No";
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void GoodRate()
    {
        var g = GameObject.Find("RateIt");
        Destroy(g, 0.5f);
        GoRate();
    }

    public void GoRate()
    {
        Config.SharedConfig.Rated = true;
        Config.SharedConfig.RateDate = (int)(DateTime.Now - new DateTime(2017,1, 1)).TotalMinutes;
        Config.SharedConfig.MyCoin += 500;
        using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("GoRate", 1);
            }
        }
    }

    public void CancleRate()
    {
        GameObject g = GameObject.Find("RateIt");

        if (g != null)
        {
            Destroy(g, 0.5f);
        }
    }
}
