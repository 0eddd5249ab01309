/*
 * Asset installer, creatable from the Installers menu, that binds the share settings for
 * ShareSettings to receive by type.
 */
using UnityEngine;
using Zenject;


namespace PushSquares
{
	[CreateAssetMenu(fileName = "SharingSettingsInstaller", menuName = "Installers/SharingSettingsInstaller")]
	public class SharingSettingsInstaller : ScriptableObjectInstaller
	{
		[SerializeField] private ShareSettings.Settings shareSettings = default;


		public override void InstallBindings()
		{
			Container.BindInstance(shareSettings);
		}
	}
}
