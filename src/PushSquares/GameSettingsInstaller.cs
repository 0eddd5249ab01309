/*
 * ScriptableObject installer that binds each serialized settings object by its own type, so the
 * matching manager and GameController constructors receive it.
 */
using UnityEngine;
using Zenject;

namespace PushSquares
{
	public class GameSettingsInstaller : ScriptableObjectInstaller
	{
		public GameFieldManager.Settings gameFieldManager;
		public SquareManager.Settings squareManager;
		public LevelManager.Settings levelManager;
		public GameController.Settings gameCtrl;


		public override void InstallBindings()
		{
			Container.BindInstance(gameFieldManager);
			Container.BindInstance(squareManager);
			Container.BindInstance(levelManager);
			Container.BindInstance(gameCtrl);
		}
	}
}
