/*
 * Two Zenject services that start with the scene: one starts the leaderboard controller when the
 * container initializes, the other links the menu's share event to the share sheet. Each has a
 * serializable Settings class whose private fields Unity serializes and whose getter-only
 * properties read them back. The share service gets its Settings through the constructor,
 * subscribes in Initialize and unsubscribes in Dispose, so its handler is attached only between
 * those two container calls.
 */
using System;
using UnityEngine;
using Zenject;

namespace PushSquares
{
    /// <summary>
    /// The leaderboard and achievements the buttons report to; the service starts with the scene.
    /// </summary>
    public class LeaderBoardSettings : IInitializable
    {
        [Serializable]
        public class Settings
        {
            [SerializeField] private string leaderboardID = "";
            [SerializeField] private string[] achievements = new string[0];
            [SerializeField] private bool doOpenDirectly = false;

            public string LeaderboardID => leaderboardID;
            public string[] Achievements => achievements;
            public bool DoOpenDirectly => doOpenDirectly;
        }

        public void Initialize()
        {
            LeaderBoardsCtrl.Init();
        }
    }

    /// <summary>
    /// The share button: opens the share sheet with the game's text.
    /// </summary>
    public class ShareSettings : IInitializable, IDisposable
    {
        [Serializable]
        public class Settings
        {
            [SerializeField] private string shareText = "";

            public string ShareText => shareText;
        }

        private readonly Settings settings;

        public ShareSettings(Settings settings)
        {
            this.settings = settings;
        }

        public void Initialize()
        {
            // The event is static, so without the Dispose unsubscribe the handler would stay
            // attached after the container is gone.
            MenuEvents.OnBtnShare += OnBtnShare;
        }

        public void Dispose()
        {
            MenuEvents.OnBtnShare -= OnBtnShare;
        }

        private void OnBtnShare()
        {
            ShareSheet.Share(settings.ShareText);
        }
    }
}
