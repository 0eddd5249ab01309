/*
 * Keeps the sound button's sprite and transparency matched to the stored sound flag, and flips
 * that flag on each press. The constructor takes the button Image from the scene settings.
 * Initialize draws the button from PrefsCenter.IsSoundOn and subscribes to MenuEvents.OnBtnSound;
 * Dispose unsubscribes. Settings holds the two sprites, the off alpha and the click-sound switch.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;


namespace PushSquares
{
	/// <summary>
	/// BtnSound actions controller
	/// </summary>
	public class BtnSoundCtrl : IInitializable, IDisposable
	{
		private readonly Settings settings = null;
        private readonly SceneSettings scSettings = null;
        private readonly MenuHandler menuHandler = null;

        private readonly Image imgSound = null;

        [Serializable]
		public class SceneSettings
		{
            [SerializeField] private Image imgSound = null;

            public Image ImgSound => imgSound;
        }

        [Serializable]
		public class Settings
		{
			[SerializeField, Tooltip("Sprite of 'soundOn' button")]
			private Sprite soundOn = null;
			[SerializeField, Tooltip("Sprite of 'soundOff' button")]
			private Sprite soundOff = null;

			[SerializeField, Tooltip("Value of 'BtnSound' transparency, when it's off")]
			[Range(0, 1)]
			private float alphaBtnSoundOff = default;

			[SerializeField, Tooltip("Is play UI sound on click?")]
			private bool isPlaySoundOnClick = default;


			public Sprite SoundOn => soundOn;
			public Sprite SoundOff => soundOff;

			public float AlphaBtnSoundOff => alphaBtnSoundOff;

			public bool IsPlaySoundOnClick => isPlaySoundOnClick;
		}


		public BtnSoundCtrl(Settings settings, SceneSettings scSettings, MenuHandler menuHandler)
		{
			this.settings = settings;
            this.scSettings = scSettings;
            this.menuHandler = menuHandler;
            imgSound = scSettings.ImgSound;
		}


		public void Initialize()
		{
			if (PrefsCenter.IsSoundOn)
			{
                imgSound.sprite = settings.SoundOn;
                imgSound.ColorSetAlpha(1f);
			}
			else
			{
                imgSound.sprite = settings.SoundOff;
                imgSound.ColorSetAlpha(settings.AlphaBtnSoundOff);
            }

			MenuEvents.OnBtnSound += OnBtnSound;
		}


		public void Dispose()
		{
			MenuEvents.OnBtnSound -= OnBtnSound;
		}


        /// <summary>
        /// Draws the state about to become current: if sound is on now, the off sprite and alpha go
        /// on first, then the flag is inverted, so image and flag agree on return.
        /// </summary>
        private void OnBtnSound()
		{
			if (PrefsCenter.IsSoundOn)
			{
                // Found by name on each press, so an active GameObject named ToggleButtonSound
                // with an Image must exist or this line throws.
                GameObject.Find("ToggleButtonSound").GetComponent<Image>().sprite = settings.SoundOff;
                imgSound.sprite = settings.SoundOff;
                imgSound.ColorSetAlpha(settings.AlphaBtnSoundOff);
			}
			else
			{
                GameObject.Find("ToggleButtonSound").GetComponent<Image>().sprite = settings.SoundOn;
                imgSound.sprite = settings.SoundOn;
				imgSound.ColorSetAlpha(1f);
			}

			PrefsCenter.IsSoundOn = !PrefsCenter.IsSoundOn;

			if (settings.IsPlaySoundOnClick)
                menuHandler.PlayMenuClick();
		}
	}
}
