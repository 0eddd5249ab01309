/*
 * Relays UI button presses to code outside the scene. Each public Btn method, meant for a button's
 * click event, invokes a matching static Action that controllers such as BtnSoundCtrl subscribe
 * to. The actions start as empty lambdas, so a press with no subscriber does nothing. Step-back
 * presses are throttled by a shared static timer that Update advances.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


namespace PushSquares
{
	/// <summary>
	/// Сцена(Меню) - ивенты
	/// </summary>
	public class MenuEvents : MonoBehaviour
	{
		public static Action OnBtnHome = () => { }; //Передача рабочего курсора в MenuHandler
		public static Action OnBtnRestart = () => { };
		public static Action OnBtnSound = () => { };
		public static Action OnBtnTransparentMaker = () => { };
		public static Action OnBtnStepBack = () => { };
		public static Action OnBtnPause = () => { };
		public static Action OnBtnNextLevel = () => { };
		public static Action OnBtnSelectLevel = () => { };
		public static Action OnBtnBack = () => { };
		public static Action OnBtnRateYes = () => { };
		public static Action OnBtnRateLater = () => { };
		public static Action OnBtnRateNo = () => { };
		public static Action OnBtnRewVideo = () => { };
		/// <summary>
		/// The Text given in the button's click event is passed unchanged to subscribers.
		/// </summary>
		public static Action<Text> OnBtnLevelLoad = levelNumber => { };
		public static Action OnBtnShare = () => { };
        public static Action OnBtnAchievs = () => { };
        public static Action OnBtnLeaders = () => { };

		public void BtnHome()
		{
			OnBtnHome?.Invoke();
		}


		public void BtnRestart()
		{
			OnBtnRestart?.Invoke();
		}


		public void BtnSound()
		{
			OnBtnSound?.Invoke();
		}


		public void BtnTransparentMaker()
		{
			OnBtnTransparentMaker?.Invoke();
		}

        /// <summary>
        /// Seconds since the last accepted step-back; starting at 1 lets the first press through.
        /// </summary>
        public static float timeSpace = 1f;

        public void BtnStepBack()
		{
			// A press sets this to 0, and Update adds frame time. A second press 0.4 s later sees
			// 0.4 and is dropped; after 1 s presses work again.
			if (timeSpace < 1f)
				return;

			timeSpace = 0f;

			OnBtnStepBack?.Invoke();
		}


		private void Update()
		{
			timeSpace += Time.deltaTime;
		}


		public void BtnPause()
		{
			OnBtnPause?.Invoke();
		}


		public void BtnNextLevel()
		{
			OnBtnNextLevel?.Invoke();
		}


		public void BtnSelectLevel()
		{
			OnBtnSelectLevel?.Invoke();
		}


		public void BtnLevelLoad(Text txt)
		{
			OnBtnLevelLoad?.Invoke(txt);
		}


		public void BtnBack()
		{
			OnBtnBack?.Invoke();
		}


		public void BtnRateYes()
		{
			OnBtnRateYes?.Invoke();
		}


		public void BtnRateLater()
		{
			OnBtnRateLater?.Invoke();
		}


		public void BtnRateNo()
		{
			OnBtnRateNo?.Invoke();
		}

		
		public void BtnRewVideo()
		{
			OnBtnRewVideo?.Invoke();
		}


		public void BtnShare()
		{
			OnBtnShare?.Invoke();
		}


        public void BtnAchievs()
        {
            OnBtnAchievs?.Invoke();
        }


        public void BtnLeaders()
        {
            OnBtnLeaders?.Invoke();
        }
    }
}
