/*
 * Asset installer, creatable from the Installers menu, that binds the leaderboard settings for
 * both button controllers.
 */
using UnityEngine;
using Zenject;


namespace PushSquares
{
	[CreateAssetMenu(fileName = "LeaderBoardSettingsInstaller", menuName = "Installers/LeaderBoardSettingsInstaller")]
	public class LeaderBoardSettingsInstaller : ScriptableObjectInstaller
	{
		[SerializeField] private LeaderBoardSettings.Settings leaderBoards = default;


		public override void InstallBindings()
		{
			Container.BindInstance(leaderBoards);
		}
	}
}
