/*
 * Zenject scene installer that registers the game signals with their triggers, then the gameplay
 * services. Services bound to their interfaces and to their own type AsSingle resolve to one
 * shared instance, so lifecycle calls and constructor injection reach the same object. Scene
 * references come from the serialized Settings, whose nested objects are bound by type.
 */
using UnityEngine;
using System;
using Zenject;


namespace PushSquares
{
	public class GameInstaller : MonoInstaller
	{
		[SerializeField] Settings settings = null;


		[Serializable]
		public class Settings
		{
			public GameFieldManager.SceneObjSettings gameFieldManager = null;
			public AudioPlayer.SceneObjSettings audioPlayer = null;
		}


		public override void InstallBindings()
		{
			InstallSignals();

			InstallGame();
		}


		private void InstallSignals()
		{
			// Each signal needs both lines: handlers subscribe to the signal, and code injects the
			// trigger to fire it.
			Container.BindSignal<StarHoverSignal>();
			Container.BindTrigger<StarHoverSignal.Trigger>();

			Container.BindSignal<StarUnHoverSignal>();
			Container.BindTrigger<StarUnHoverSignal.Trigger>();

			Container.BindSignal<CompleteLevelSignal>();
			Container.BindTrigger<CompleteLevelSignal.Trigger>();

			Container.BindSignal<RestartSignal>();
			Container.BindTrigger<RestartSignal.Trigger>();

			Container.BindSignal<SquaresTransparentSignal>();
			Container.BindTrigger<SquaresTransparentSignal.Trigger>();

			Container.BindSignal<MakeStepSignal>();
			Container.BindTrigger<MakeStepSignal.Trigger>();

			Container.BindSignal<ReturnStepSignal>();
			Container.BindTrigger<ReturnStepSignal.Trigger>();

			Container.BindSignal<NextLevelSignal>();
			Container.BindTrigger<NextLevelSignal.Trigger>();

			Container.BindSignal<LoadChoosenLevelSignal>();
			Container.BindTrigger<LoadChoosenLevelSignal.Trigger>();

			Container.BindSignal<FinishedRewardedAd>();
			Container.BindTrigger<FinishedRewardedAd.Trigger>();
		}


		private void InstallGame()
		{
			// leader boards
			Container.BindAllInterfaces<LeaderBoardSettings>().To<LeaderBoardSettings>().AsSingle();
			// AsSingle on the same concrete type returns the instance already made for the
			// interface bindings above.
			Container.Bind<LeaderBoardSettings>().AsSingle();


			// asynchronous processor 
			Container.Bind<AsyncProcessor>()
					 .FromGameObject()
					 .AsSingle();

			// GameFieldManager
			Container.Bind<IInitializable>().To<GameFieldManager>().AsSingle();
			// GameFieldManager is bound only as IInitializable, so Zenject calls its Initialize
			// but no Tick or Dispose.
			Container.Bind<GameFieldManager>().AsSingle();
			Container.BindInstance(settings.gameFieldManager);

			// SquareManager
			Container.BindAllInterfaces<SquareManager>().To<SquareManager>().AsSingle();
			Container.Bind<SquareManager>().AsSingle();

			// LevelManager
			Container.BindAllInterfaces<LevelManager>().To<LevelManager>().AsSingle();
			Container.Bind<LevelManager>().AsSingle();

			// StepManager
			Container.BindAllInterfaces<StepManager>().To<StepManager>().AsSingle();
			Container.Bind<StepManager>().AsSingle();

			// GameController          
			Container.BindAllInterfaces<GameController>().To<GameController>().AsSingle();
			Container.Bind<GameController>().AsSingle();

			// AudioPlayer
			Container.Bind<AudioPlayer>().AsSingle();
			// AudioPlayer has no interface binding, so it gets no lifecycle calls and is created
			// only when something injects it.
			Container.BindInstance(settings.audioPlayer);

			// sharing
			Container.BindAllInterfaces<ShareSettings>().To<ShareSettings>().AsSingle();
			Container.Bind<ShareSettings>().AsSingle();
		}
	}
}
