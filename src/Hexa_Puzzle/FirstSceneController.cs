/*
 * Prepares the start scene. Awake removes leftover GameMaster and music objects, turns on
 * encrypted prefs and loads the shared config. Start restores or seeds the saved level and
 * experience. The static started flag limits channel detection, analytics startup, remote ad
 * settings and the daily online-reward reset to the first Start in a process. Start then adjusts
 * the layout for tall screens and language and may run an IP lookup that sets AdsManager.ShowAds.
 * Update copies the coin count into the text every frame. PlayerLevel adds one experience point
 * and handles a level-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hexa_Puzzle
{

	public class FirstSceneController : MonoBehaviour
	{
		string AdNextDay = "0";
		string AdType = "31";
		public static bool started;
		
		public int Exp;
		public int playerlevel = 1;
		public int MaxExp = 1;

		public Text mycoin;

		public static FirstSceneController instance = null; 

		private void Awake()
		{
			if (GameObject.Find ("GameMaster(Clone)") != null) {
				Destroy (GameObject.Find ("GameMaster(Clone)"));
			}
			if (GameObject.Find ("music") != null) {
				Destroy (GameObject.Find ("music"));
			}

			instance = this;

			Application.targetFrameRate = 60;
			CPlayerPrefs.useRijndael (true);
			if (!CUtils.IsGameInitialzied ()) {
				CUtils.SetInitGame ();
			}
			popStar.Config.SharedConfig.LoadAll ();
			// Moves a saved hint count to the prompt key and deletes the old key, so this copy
			// happens at most once.
			if (PlayerPrefs.HasKey ("hint")) {
				int hint = PlayerPrefs.GetInt ("hint", 0);
				PlayerPrefs.SetInt ("prompt", hint);
				PlayerPrefs.DeleteKey ("hint");
			}
		}

		void Start()
		{
			if (PlayerPrefs.HasKey ("playerlevel")) {
				playerlevel = PlayerPrefs.GetInt ("playerlevel");
			} else {
				playerlevel = 1;
				PlayerPrefs.SetInt ("playerlevel", playerlevel);
			}
			if (PlayerPrefs.HasKey ("maxexp")) {
				MaxExp = PlayerPrefs.GetInt ("maxexp");
			} else {
				// A new save starts its threshold equal to the level, the same rule PlayerLevel
				// applies after each level-up.
				MaxExp = playerlevel;
				PlayerPrefs.SetInt ("maxexp", MaxExp);
			}
			if (PlayerPrefs.HasKey ("exp")) {
				Exp = PlayerPrefs.GetInt ("exp");
			} else {
				Exp = 0;
				PlayerPrefs.SetInt ("exp", Exp);
			}

			if (GameObject.Find ("DontDestroyOnLoadOverlay(Clone)") != null) {
				Destroy (GameObject.Find ("DontDestroyOnLoadOverlay(Clone)"));
			}
			// started is static, so this block runs once per process even when the scene is loaded
			// again.
			if (!started) {
				if (!PlayerPrefs.HasKey ("OneLine"))
					PlayerPrefs.SetInt ("OneLine", 0);
				if (!PlayerPrefs.HasKey ("DrawLine"))
					PlayerPrefs.SetInt ("DrawLine", 0);
				if (!PlayerPrefs.HasKey ("FillBlocks"))
					PlayerPrefs.SetInt ("FillBlocks", 0);
				if (!PlayerPrefs.HasKey ("UnrollBall"))
					PlayerPrefs.SetInt ("UnrollBall", 0);
				if (!PlayerPrefs.HasKey ("Shapes1010"))
					PlayerPrefs.SetInt ("Shapes1010", 0);
				
				popStar.Config.SharedConfig.isFirstPushSquare = true;
				// The channel comes from the first substring in this order that the application
				// identifier contains. An identifier that matches none of them gets the final
				// default.
				if (Application.identifier.Contains ("nearme.gamecenter")) {
					popStar.Config.SharedConfig.ChannelString = "oppo";
				} else if (Application.identifier.Contains ("mi")) {
					popStar.Config.SharedConfig.ChannelString = "xiaomi";
				} else if (Application.identifier.Contains ("jinli")) {
					popStar.Config.SharedConfig.ChannelString = "jinli";
				} else if (Application.identifier.Contains ("vivo")) {
					popStar.Config.SharedConfig.ChannelString = "vivo";
				} else if (Application.identifier.Contains ("mz")) {
					popStar.Config.SharedConfig.ChannelString = "meizu";
				} else if (Application.identifier.Contains ("lenovo")) {
					popStar.Config.SharedConfig.ChannelString = "lenovo";
				} else if (Application.identifier.Contains ("wifi")) {
					popStar.Config.SharedConfig.ChannelString = "wifi";
				} else
					popStar.Config.SharedConfig.ChannelString = "huawei";
				popStar.Config.SharedConfig.LoadAll ();

				Debug.Log ("channel=" + popStar.Config.SharedConfig.ChannelString);
				Umeng.Analytics.StartWithAppKeyAndChannelId ("YOUR_UMENG_APP_KEY", popStar.Config.SharedConfig.ChannelString);
				Umeng.Analytics.EnableActivityDurationTrack (false); 
				MtaService.SetDebugEnable (true);
				MtaService.SetInstallChannel (popStar.Config.SharedConfig.ChannelString); 

				MtaService.StartStatServiceWithAppKey ("YOUR_MTA_APP_KEY");
				// A null remote value falls back to "1" or "31". If the call throws, the field
				// initial values "0" and "31" remain.
				try {
					AdNextDay = MtaService.GetCustomProperty ("AdNextDay", "1");
					AdType = MtaService.GetCustomProperty ("intlCtrl", "31");
					if (AdNextDay == null) {
						AdNextDay = "1";
					}
					if (AdType == null) {
						AdType = "31";
					}
				} catch {
				}
				started = true;
				string dateNow = System.DateTime.Now.ToString ("yyyyMMdd");
				string FirstRegisterDate = PlayerPrefs.GetString ("FirstRegisterDate");
				// ButtonOnline counts from these: the date and time of this start, and once a day a
				// cleared online time with all three rewards claimable again.
				PlayerPrefs.SetString ("OnlineTime", System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss"));
				if (PlayerPrefs.GetString ("OnlineDate") != dateNow) {
					PlayerPrefs.SetString ("OnlineDate", dateNow);
					PlayerPrefs.SetString ("saveOnlineTime", "00:00:00");
					PlayerPrefs.SetInt ("reward1", 1);
					PlayerPrefs.SetInt ("reward2", 1);
					PlayerPrefs.SetInt ("reward3", 1);
				}

				popStar.Config.SharedConfig.LoadAll ();
				// IsFirst is true only when the remote AdNextDay is "1", the saved register date
				// equals today's yyyyMMdd string, and the channel is one of the two named here.
				if ((AdNextDay == "1" && string.Compare (dateNow, FirstRegisterDate) == 0) && (popStar.Config.SharedConfig.ChannelString == "huawei" || popStar.Config.SharedConfig.ChannelString == "jinli")) {
					popStar.Config.IsFirst = true;
				} else {
					popStar.Config.IsFirst = false;
				}
				// The tens digit of AdType is the success type and the units digit is the failure
				// type, so "31" gives 3 and 1. int.Parse throws on text that is not a number.
				popStar.Config.SharedConfig.AdSucType = int.Parse (AdType) / 10;
				popStar.Config.SharedConfig.AdFailType = int.Parse (AdType) % 10;
			}
			// When a screen is more than 2.05 times taller than it is wide, the canvas scaler is
			// set to lean toward matching width (0.25).
			if (Screen.height * 1.0f / Screen.width > 2.05f) {
				GameObject.Find ("Canvas").GetComponent<CanvasScaler> ().matchWidthOrHeight = 0.25f;
			}

			if (popStar.Config.SharedConfig.IsChinese == 2) {
				GameObject.Find ("BthShape").transform.Find ("Text").GetComponent<Text> ().fontSize = 60;
				GameObject.Find ("BtnDrawline").transform.Find ("Text").GetComponent<Text> ().fontSize = 60;
				GameObject.Find ("BtnUnball").transform.Find ("Text").GetComponent<Text> ().fontSize = 60;
				GameObject.Find ("BtnEliminate").transform.Find ("Text").GetComponent<Text> ().fontSize = 60;
				GameObject.Find ("BthShape").transform.Find ("Text").GetComponent<Text> ().text = "Hexa Puzzle";
				GameObject.Find ("BtnDrawline").transform.Find ("Text").GetComponent<Text> ().text = "Flow";
				GameObject.Find ("BtnUnball").transform.Find ("Text").GetComponent<Text> ().text = "Unroll Ball";
				GameObject.Find ("BtnEliminate").transform.Find ("Text").GetComponent<Text> ().text = "Eliminates";
			}

			GameObject.Find ("footer").transform.Find ("store").gameObject.SetActive (popStar.Config.SharedConfig.IsSupportIAP);
			// The lookup starts and the banner is destroyed only when IsFirst is false and
			// AdStatus is 2.
			if (!popStar.Config.IsFirst) {
				if (popStar.Config.SharedConfig.AdStatus == 2) {
					StartCoroutine (GetWhereAreYou ());
					AdsManager.DestoryBanner ();
				}
			}
		}

		private IEnumerator GetWhereAreYou()
		{
			string _url = "http://int.dpool.sina.com.cn/iplookup/iplookup.php?format=js";
			WWW getData = new WWW(_url);
			yield return getData;
			if (getData.error != null) {
				Debug.Log (getData.error);
			} else {
				// ShowAds becomes false only when the response contains the escaped text checked
				// here. Any other successful response sets it true, and a request error leaves it
				// unchanged.
				if (getData.text.Contains ("\\u5e7f\\u4e1c"))
				{
					AdsManager.ShowAds = false;
					Debug.Log ("AdsManager.ShowAds = false");
	 			} else {
					AdsManager.ShowAds = true;
					Debug.Log ("AdsManager.ShowAds = true");
				}
			}
		}

		void Update()
		{
			// The text is refreshed every frame, so any change to MyCoin appears without a
			// separate notification.
			mycoin.text = popStar.Config.SharedConfig.MyCoin.ToString ();
		}

		/// <summary>
		/// Works only on the saved prefs values. The Exp, playerlevel and MaxExp fields are not
		/// updated here.
		/// </summary>
		public void PlayerLevel()
		{
			int playerexp = PlayerPrefs.GetInt ("exp");
			int maxexp = PlayerPrefs.GetInt ("maxexp");
			int playerLevel = PlayerPrefs.GetInt ("playerlevel");
			playerexp = playerexp + 1;
			PlayerPrefs.SetInt ("exp", playerexp);
			// At level 5 with exp 4 of 5, exp becomes 5 and reaches the threshold. The reward is 5
			// / 2 = 2 by integer division, plus 5, giving 7 coins. Exp then drops to 0, the level
			// becomes 6 and the new threshold is 6. A call gains at most one level.
			if (playerexp >= maxexp) {
				int rewardcoin = Mathf.RoundToInt(playerLevel/2) + 5;
				popStar.Config.SharedConfig.MyCoin = popStar.Config.SharedConfig.MyCoin + rewardcoin;
				playerexp = playerexp - maxexp;
				playerLevel = playerLevel + 1;
				maxexp = playerLevel;
				PlayerPrefs.SetInt ("exp", playerexp);
				PlayerPrefs.SetInt ("playerlevel", playerLevel);
				PlayerPrefs.SetInt ("maxexp", maxexp);
			}
			Debug.Log ("playerlevel=" + playerLevel + " exp=" + playerexp + " maxexp=" + maxexp);
		}
     }
}
