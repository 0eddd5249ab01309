/*
 * Sets up the menu scene. Awake rescales the BackGround object for a few screen aspect ratios, and
 * pause events keep a running total of online time in PlayerPrefs. InstallBindings registers the
 * button controllers, MenuHandler and the menu state factories, then binds the scene references
 * from Settings. Controllers bound to their interfaces and their own type AsSingle share one
 * instance, so Initialize and Dispose reach it.
 */
using System;
using UnityEngine;
using Zenject;
using System.Globalization;



/// <summary>
/// Сцена(Меню)Менеджер - установки
/// </summary>
namespace PushSquares
{
	public class MenuInstaller : MonoInstaller
	{
		[SerializeField] Settings settings = null;


		[Serializable]
		public class Settings
		{
			public MenuHandler.SceneObjSettings menuHandler = null;
			public BtnSoundCtrl.SceneSettings btnSoundCtrl = null;
			public StateSettings states = null;

			[Serializable]
			public class StateSettings
			{
				public MenuStatePreInGame.SceneObjSettings preInGame = null;
				public MenuStateInGame.SceneObjSettings inGame = null;
				public MenuStateLevelComplete.SceneObjSettings levelComplete = null;
				public MenuStateLevelChoose.SceneObjSettings levelChoose = null;
			}
		}

        private void Awake()
        {
            // Height over width, within 0.01. A 1600-by-1000 portrait screen gives 1.6 and takes
            // this scale; 2000 by 1000 gives 2.0 and takes the next; 2340 by 1080 gives about 2.17
            // and takes the last. The ranges do not overlap, so at most one scale is set.
            if (Mathf.Abs(Screen.height * 1f / Screen.width -1.6f)<0.01)
            {//нарушения правил соотношения 128/80
                GameObject.Find("BackGround").transform.localScale=new Vector3(1.16f,1.041f,1f);
            }

            if (Mathf.Abs(Screen.height * 1f / Screen.width - 2f) < 0.01)
            {//нарушения правил соотношения 128/80
                GameObject.Find("BackGround").transform.localScale = new Vector3(0.93f, 1.041f, 1f);
            }

            if (Screen.height * 1f / Screen.width>2.165f)
            {//нарушения правил соотношения 128/80
                GameObject.Find("BackGround").transform.localScale = new Vector3(0.97f, 1.15f, 1f);
            }

		}

        public void OnApplicationPause(bool pause)
        {
            // Works with the resume branch: resume stores a start time, and pause adds the time
            // since then to the stored total. Resumed at 10:00:00 and paused at 10:05:30 with
            // 00:10:00 saved gives 00:15:30, written back in the form TimeSpan.Parse reads.
            if (pause)
            {
                /* Pausing */
                Debug.Log("On Application Pause");
                // The date is stored with the clock time, so a session across midnight still
                // gives a positive span.
                ButtonOnline.onlineTime = System.DateTime.Now - System.DateTime.ParseExact(PlayerPrefs.GetString("OnlineTime"), "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
                // Both keys must already hold text in these formats, or the parse calls throw.
                TimeSpan saveOnline = TimeSpan.Parse(PlayerPrefs.GetString("saveOnlineTime"));               

                /*  прибавка ко времени онлайн, времени после последней загрузки игры */
                ButtonOnline.onlineTime = ButtonOnline.onlineTime.Add(saveOnline);

                /*   Запись актуального времени онлайн  */
                PlayerPrefs.SetString("saveOnlineTime", ButtonOnline.onlineTime.ToString());
                Debug.Log("133333333333333333onlineTime=" + PlayerPrefs.GetString("saveOnlineTime"));
            }
            else
            {
                PlayerPrefs.SetString("OnlineTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                /* Resuming */
            }
        }


		public override void InstallBindings()
		{
			InstallMenu();

			InstallSettings();
		}


		private void InstallMenu()
		{
			// btnSound
			Container.BindAllInterfaces<BtnSoundCtrl>().To<BtnSoundCtrl>().AsSingle();
			Container.Bind<BtnSoundCtrl>().AsSingle();

			// btnLeaderboards
			Container.BindAllInterfaces<BtnLeaderboardsCtrl>().To<BtnLeaderboardsCtrl>().AsSingle();
			Container.Bind<BtnLeaderboardsCtrl>().AsSingle();

			// btnAchievs
			Container.BindAllInterfaces<BtnAchievsCtrl>().To<BtnAchievsCtrl>().AsSingle();
			Container.Bind<BtnAchievsCtrl>().AsSingle();

			// states
			Container.Bind<MenuStateFactory>().AsSingle();

			// MenuHandler
			Container.Bind<IInitializable>().To<MenuHandler>().AsSingle();

			// All three MenuHandler bindings share one instance through AsSingle; it gets
			// Initialize and Tick, and with no IDisposable binding, no Dispose.
			Container.Bind<ITickable>().To<MenuHandler>().AsSingle();
			Container.Bind<MenuHandler>().AsSingle();

			// state behaviours factories
			Container.BindFactory<MenuStatePreInGame, MenuStatePreInGame.Factory>();
			Container.BindFactory<MenuStateInGame, MenuStateInGame.Factory>();
			Container.BindFactory<MenuStateLevelChoose, MenuStateLevelChoose.Factory>();
			Container.BindFactory<MenuStateLevelComplete, MenuStateLevelComplete.Factory>();
			Container.BindFactory<MenuStateRate, MenuStateRate.Factory>();
		}


		private void InstallSettings()
		{
			// MenuHandler
			Container.BindInstance(settings.menuHandler);

			// BtnSoundCtrl
			Container.BindInstance(settings.btnSoundCtrl);

			// states
			Container.BindInstance(settings.states.preInGame);
			Container.BindInstance(settings.states.inGame);
			Container.BindInstance(settings.states.levelComplete);
			Container.BindInstance(settings.states.levelChoose);
		}
	}
}
