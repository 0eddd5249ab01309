/*
 * Handles the Escape key, and the same OnClick entry point for a button, by either exiting the
 * application or loading a named scene asynchronously. When leaveTheApplication is set, the
 * channel string decides the exit path. Otherwise a coroutine starts the scene load, and the
 * shared async field stops a second load from starting.
 */
using UnityEngine;
using System.Collections;
using static popStar.Config;
namespace DrawLines
{
    public class EscapeEvent : MonoBehaviour
    {
        public string sceneName;
        public bool leaveTheApplication;
        /// <summary>
        /// Set by LoadSceneAsync and never cleared, so once a load has begun, OnClick starts no
        /// further loads on this component.
        /// </summary>
        AsyncOperation async;
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                this.OnClick();
            }
        }
        public void OnClick()
        {
            // 退出游戏
            if (this.leaveTheApplication)
            {
                // Any channel not in this list, including a null string, falls through to
                // Application.Quit.
                if (SharedConfig.ChannelString == "oppo" ||
                    SharedConfig.ChannelString == "vivo" ||
                    SharedConfig.ChannelString == "jinli" ||
                    SharedConfig.ChannelString == "xiaomi" ||
                    SharedConfig.ChannelString == "huawei" ||
                    SharedConfig.ChannelString == "lenovo" ||
                    SharedConfig.ChannelString == "360" ||
                    SharedConfig.ChannelString == "meizu" ||
                    SharedConfig.ChannelString == "wifi")
                {
                    //　游戏退出前将缓存数据写入磁盘
                    PlayerPrefs.Save();
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            //　调用退出接口
                            jo.Call("DoExit", 1);
                        }
                    }
                }
                else
                {
                    Application.Quit();
                }
                // Exit mode ends here, so sceneName is ignored whenever leaveTheApplication is
                // true.
                return;
            }
            // 进入场景
            if (!string.IsNullOrEmpty(this.sceneName) && async == null)
            {
                StartCoroutine("LoadSceneAsync");
            }
        }
        IEnumerator LoadSceneAsync()
        {
            if (!string.IsNullOrEmpty(this.sceneName))
            {
                async = Application.LoadLevelAsync(this.sceneName);
                // Yields once per frame until the load finishes.
                while (!async.isDone)
                    yield return 0;
            }
        }
    }
}
