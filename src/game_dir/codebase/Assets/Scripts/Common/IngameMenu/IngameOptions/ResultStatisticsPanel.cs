using System;
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.Net.PlayerStatistics;

namespace Common.IngameMenu.IngameOptions
{
	/// <summary>The result statistics on the mobile in-game options: the statistics screen's content, shown once its statistics are set.
	/// The options hide it each time they show, before a game has any statistics too: it has nothing shown to take down then.</summary>
	public class ResultStatisticsPanel : ResultStatisticsScreen
	{
		public new void SetupStatistics(ServerStatistics server, DelayedControllerEvent delayed, List<PlayerStatistics> stats)
		{
			base.SetupStatistics(server, delayed, stats);
			if (!IsVisible)
				Show();
		}

		public override void Hide(Action onDone = null)
		{
			if (IsVisible)
				base.Hide(onDone);
			else
			{
				screenInstance.SetActive(false);
				if (onDone != null)
					onDone();
			}
		}
	}
}
