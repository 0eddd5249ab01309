/*
 * Holds game settings in one shared instance, mirroring each value into PlayerPrefs: each property
 * setter writes its backing field and the key named after the property. LoadAll must run before
 * the values mean anything; it syncs every public int and bool instance property through
 * reflection, loading stored keys and seeding missing ones with the current defaults, then
 * restores the enum mode, seeds registration keys and classifies the screen by aspect ratio. Some
 * getters derive their value from the system language or the channel string instead of stored
 * state.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace popStar
{
    public class Config
    {
        /// <summary>
        /// Static instance created when the type is initialized; the other files reach settings
        /// through it.
        /// </summary>
        public static Config SharedConfig = new Config();
        private bool loaded = false;

        /// <summary>
        /// 是否开启打印调试信息
        /// </summary>
        private bool isDebug;

        /// <summary>
        /// 广告状态
        /// </summary>
        private int adStatus;

        public int AdSucType = 3; // 0 无 1 Banner 2 插屏 3 激励视屏
        public int AdFailType = 1; // 1 Banner 2 插屏

        /// <summary>
        /// 是否进入第一关
        /// </summary>
        private bool enterFirstLevel = false;

        /// <summary>
        /// 是否已经弹出过询问购买界面
        /// </summary>
        private bool askBought;

        /// <summary>
        /// 是否购买
        /// </summary>
        private bool bought;

        /// <summary>
        /// 是否评价
        /// </summary>
        private bool rated;

        /// <summary>
        /// 渠道类型
        /// </summary>
        public string ChannelString = "Undefined";
        public string Logs = string.Empty;

        /// <summary>
        /// 评价日期,2017年加的分钟数
        /// </summary>
        private int rateDate = 0;

        /// <summary>
        /// 上次领取金币日期
        /// </summary>
        private int lastCoinDate = 0;

        /// <summary>
        /// LoadAll's reflection loop skips this because its type is an enum, so LoadAll restores it
        /// separately.
        /// </summary>
        private GameMode mode = GameMode.OnetClassic;

        private bool audioOn = true;

        private bool musicOn = true;

        /// <summary>
        /// 当前关卡
        /// </summary>
        private int currentLevel = 1;

        /// <summary>
        /// 玩家拥有金币数
        /// </summary>
        private int myCoin = 0;

        private int isRegister = 0;

        public int SuccessCount = 0;
        public int FailCount = 0;

        public bool isFirstPushSquare = true;

        public static bool IsFirst = false;

        public bool isPad = false;
        public bool isFullScreen = false;

        /// <summary>
        /// Becomes true only when LoadAll finishes without throwing.
        /// </summary>
        public bool IsLoaded()
        {
            return loaded;
        }

        public bool IsDebug
        {
            get { return isDebug; }
            set { isDebug = value; }
        }

        public int AdStatus
        {
            get
            {
                // For six fixed channel names the getter forces the field to 0 and returns 0,
                // whatever was stored or set.
                if (SharedConfig.ChannelString == "oppo"
                    || SharedConfig.ChannelString == "xiaomi"
                    || SharedConfig.ChannelString == "huawei"
                    || SharedConfig.ChannelString == "jinli"
                    || SharedConfig.ChannelString == "vivo"
                    || SharedConfig.ChannelString == "meizu"
                )
                {
                    adStatus = 0;
                }
                return adStatus;
            }
            set { adStatus = value; }
        }

        public bool IsSupportIAP
        {
            get
            {
                if (IsChinese == 1)
                {
                    return false;
                }
                return false;
            }
        }

        public GameMode Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                // Stores the enum as its int value under "Mode", the key LoadAll reads back.
                PlayerPrefs.SetInt("Mode", (int) mode);
            }
        }

        public bool EnterFirstLevel
        {
            get { return enterFirstLevel; }
            set
            {
                enterFirstLevel = value;
                PlayerPrefs.SetInt("EnterFirstLevel", value ? 1 : 0);
            }
        }

        public bool AskBought
        {
            get { return askBought; }
            set
            {
                askBought = value;
                PlayerPrefs.SetInt("AskBought", value ? 1 : 0);
            }
        }

        public bool Bought
        {
            get { return bought; }
            set
            {
                bought = value;
                PlayerPrefs.SetInt("Bought", value ? 1 : 0);
            }
        }

        public bool Rated
        {
            get { return rated; }
            set
            {
                rated = value;
                PlayerPrefs.SetInt("Rated", value ? 1 : 0);
            }
        }

        public int RateDate
        {
            get { return rateDate; }
            set
            {
                // Stored as a plain int count of minutes, as GameRate computes it.
                rateDate = value;
                PlayerPrefs.SetInt("RateDate", rateDate);
            }
        }

        public int LastCoinDate
        {
            get { return lastCoinDate; }
            set
            {
                lastCoinDate = value;
                PlayerPrefs.SetInt("LastCoinDate", lastCoinDate);
            }
        }

        public bool AudioOn
        {
            get { return audioOn; }
            set
            {
                audioOn = value;
                PlayerPrefs.SetInt("AudioOn", value ? 1 : 0);
            }
        }

        public bool MusicOn
        {
            get { return musicOn; }
            set
            {
                musicOn = value;
                PlayerPrefs.SetInt("MusicOn", value ? 1 : 0);
            }
        }

        /// <summary>
        /// The getter reads PlayerPrefs on each call, so GameRate's += reads the stored total and
        /// writes it back; a missing key yields 0.
        /// </summary>
        public int MyCoin
        {
            get
            {
                return PlayerPrefs.GetInt("MyCoin");
            }
            set
            {
                myCoin = value;
                PlayerPrefs.SetInt("MyCoin", value);
            }
        }

        public int CurrentLevel
        {
            get { return currentLevel; }
            set
            {
                currentLevel = value;
                PlayerPrefs.SetInt("CurrentLevel", value);
            }
        }

        public int IsRegister
        {
            get { return isRegister; }
            set
            {
                isRegister = value;
                PlayerPrefs.SetInt("IsRegister", value);
            }
        }

        /// <summary>
        /// Properties are set through their setters, which rewrite the same PlayerPrefs key, so a
        /// load leaves storage as it was apart from turning bools into 0 or 1.
        /// </summary>
        public void LoadAll()
        {
            PropertyInfo[] p = null;
            try
            {
                p = typeof (Config).GetProperties(BindingFlags.Public | BindingFlags.Instance);
                for (int i = 0; i < p.Length; i++)
                {
                    if (PlayerPrefs.HasKey(p[i].Name))
                    {
                        // Only int and bool properties are handled; writable ones are set from the
                        // stored int, and a bool is true only for exactly 1.
                        if (p[i].PropertyType.Equals(typeof (int)))
                        {
                            if (p[i].CanWrite)
                            {
                                int r = PlayerPrefs.GetInt(p[i].Name);
                                p[i].SetValue(this, r, null);
                            }
                        }
                        else if (p[i].PropertyType.Equals(typeof (bool)))
                        {
                            if (p[i].CanWrite)
                            {
                                int r = PlayerPrefs.GetInt(p[i].Name);
                                p[i].SetValue(this, r == 1, null);
                            }
                        }
                    }
                    else
                    {
                        // With no stored key, the current value is written as the default; this
                        // branch has no CanWrite check, so read-only properties such as IsChinese
                        // and CanShare are stored as well.
                        if (p[i].PropertyType.Equals(typeof (int)))
                        {
                            int obj = (int) p[i].GetValue(this, null);
                            PlayerPrefs.SetInt(p[i].Name, obj);
                        }
                        else if (p[i].PropertyType.Equals(typeof (bool)))
                        {
                            bool obj = (bool) p[i].GetValue(this, null);
                            PlayerPrefs.SetInt(p[i].Name, obj ? 1 : 0);
                        }
                    }
                }
                // Assigns the field, not Mode, so nothing is written back; with no stored key
                // GetInt returns 0, which becomes the enum's zero value.
                mode = (GameMode) PlayerPrefs.GetInt("Mode");

                // Dates are stored as yyyyMMdd strings and only on the first load, so later loads
                // keep the first value.
                if (!PlayerPrefs.HasKey("FirstRegisterDate"))
                {
                    PlayerPrefs.SetString("FirstRegisterDate", DateTime.Now.ToString("yyyyMMdd"));
                }
                if (!PlayerPrefs.HasKey("RegisterLastDate"))
                {
                    PlayerPrefs.SetString("RegisterLastDate", DateTime.Now.ToString("yyyyMMdd"));
                }
                if (!PlayerPrefs.HasKey("RegisterNum"))
                {
                    PlayerPrefs.SetInt("RegisterNum", 1);
                }
                // Set only after the loop and key seeding succeed; an exception anywhere above is
                // swallowed by the catch and leaves loaded false.
                loaded = true;

                // Aspect is height over width: 2048 by 1536 gives 1.33 and marks a pad, 2340 by
                // 1080 gives 2.17 and marks full screen, and 1920 by 1080 at 1.78 marks neither.
                if ((Screen.height*1.0f/Screen.width) < 1.5f)
                {
                    SharedConfig.isPad = true;
                }

                if ((Screen.height*1.0f/Screen.width) >= 1.95f)
                {
                    SharedConfig.isFullScreen = true;
                }
            }
            catch (Exception)
            {
            }
        }

        public void Save()
        {
        }

        public int IsChinese
        {
            get
            {
                // Chinese variants and every language other than English give 1; only English
                // gives 2, which GameRate checks for its English art.
                if (Application.systemLanguage == SystemLanguage.Chinese
                    || Application.systemLanguage == SystemLanguage.ChineseSimplified
                    || Application.systemLanguage == SystemLanguage.ChineseTraditional)
                {
                    return 1;
                }
                else if (Application.systemLanguage == SystemLanguage.English)
                {
                    return 2;
                }

                return 1;
            }
        } //0:none 1:chinese 2:english

        public bool SupportVideoAds
        {
            get
            {
                // True for two fixed channel names or for any channel name that starts with a
                // fixed prefix.
                if (ChannelString == "baidu" || ChannelString == "qq" || ChannelString.StartsWith("gc_"))
                    return true;
                return false;
            }
        }

        public bool CanShare
        {
            get
            {
                return false;
            }
        }
    }

}
