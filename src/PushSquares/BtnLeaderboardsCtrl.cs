/*
 * Handles the leaderboard button through the static MenuEvents.OnBtnLeaders action, subscribed in
 * Initialize and removed in Dispose. Each press reports the completed-level count as the score,
 * reports the configured achievements, then opens the configured leaderboard.
 */
using System;
using UnityEngine;
using Zenject;



namespace PushSquares
{
	/// <summary>
	/// BtnLeaderboards controller
	/// </summary>
	public class BtnLeaderboardsCtrl : IInitializable, IDisposable
	{
        private readonly LeaderBoardSettings.Settings leaderboards;


		public BtnLeaderboardsCtrl(LeaderBoardSettings.Settings leaderboards)
		{
			this.leaderboards = leaderboards;
		}


		public void Initialize()
		{
			MenuEvents.OnBtnLeaders += OnBtnLeaders;
		}


		public void Dispose()
		{
			MenuEvents.OnBtnLeaders -= OnBtnLeaders;
		}


        private void OnBtnLeaders()
        {
            LeaderBoardsCtrl.ReportScore(PrefsCenter.LevelsCompleteQTY, leaderboards.LeaderboardID);
            LeaderBoardsCtrl.ReportAchievements(leaderboards.Achievements);
            LeaderBoardsCtrl.ShowLeaderboard(leaderboards.LeaderboardID, leaderboards.DoOpenDirectly);
        }
    }
}
