/*
 * Opens achievements when the menu's achievements button fires: Initialize subscribes to the
 * static MenuEvents.OnBtnAchievs action, Dispose unsubscribes, and each press reports the
 * configured achievements before showing them.
 */
using System;
using UnityEngine;
using Zenject;



namespace PushSquares
{
	/// <summary>
	/// BtnAchievs actions controller
	/// </summary>
	public class BtnAchievsCtrl : IInitializable, IDisposable
	{
		private readonly LeaderBoardSettings.Settings leaderboards;


		public BtnAchievsCtrl(LeaderBoardSettings.Settings leaderboards)
		{
			this.leaderboards = leaderboards;
		}


		public void Initialize()
		{
			MenuEvents.OnBtnAchievs += OnBtnAchievs;
		}


		public void Dispose()
		{
			MenuEvents.OnBtnAchievs -= OnBtnAchievs;
		}


		private void OnBtnAchievs()
		{
            LeaderBoardsCtrl.ReportAchievements(leaderboards.Achievements);
            LeaderBoardsCtrl.ShowAchievments();
		}
	}
}
