/*
 * ScriptableObject installer that binds menu settings by type for MenuHandler, the sound button
 * and four menu states; btnSoundCtrl is private but serialized, so it is still set in the
 * Inspector.
 */
using UnityEngine;
using Zenject;


namespace PushSquares
{
	public class MenuSettingInstaller : ScriptableObjectInstaller
	{
		public MenuHandler.Settings menuHandler;

		[SerializeField] BtnSoundCtrl.Settings btnSoundCtrl = null;

		public MenuStatePreInGame.Settings preInGame;
		public MenuStateInGame.Settings inGame;
		public MenuStateLevelComplete.Settings levelsComplete;
		public MenuStateLevelChoose.Settings levelsChoose;


		public override void InstallBindings()
		{
			Container.BindInstance(menuHandler);

			Container.BindInstance(btnSoundCtrl);

			Container.BindInstance(preInGame);
			Container.BindInstance(inGame);
			Container.BindInstance(levelsComplete);
			Container.BindInstance(levelsChoose);
		}
	}
}
