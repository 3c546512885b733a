using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.Net.PlayerStatistics;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.IngameOptions
{
	/// <summary>The result statistics on the mobile in-game options: the statistics screen, shown once its statistics are set and
	/// hidden with the options (which hide it each time they show, before a game has any statistics too).</summary>
	public class ResultStatisticsPanel : MonoBehaviour
	{
		static ResultStatisticsScreen StatisticsScreen
		{
			get { return ScreenManager.Instance.GetScreen<ResultStatisticsScreen>("ResultStatistics"); }
		}

		/// <summary>
		/// Statistics go in first because Show builds its rows from them. A visible screen is
		/// redrawn by SetupStatistics instead, and Show is skipped because it would add every
		/// button listener again.
		/// </summary>
		public void SetupStatistics(ServerStatistics server, DelayedControllerEvent delayed, List<PlayerStatistics> stats)
		{
			StatisticsScreen.SetupStatistics(server, delayed, stats);
			if (!StatisticsScreen.IsVisible)
				StatisticsScreen.Show();
		}

		public void Hide()
		{
			if (StatisticsScreen.IsVisible)
				StatisticsScreen.Hide();
		}
	}
}
