using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.Net.PlayerStatistics;

namespace Common.IngameMenu.IngameOptions
{
	/// <summary>The result statistics on the mobile in-game options: the statistics screen's content, shown once its statistics are set.</summary>
	public class ResultStatisticsPanel : ResultStatisticsScreen
	{
		public new void SetupStatistics(ServerStatistics server, DelayedControllerEvent delayed, List<PlayerStatistics> stats)
		{
			base.SetupStatistics(server, delayed, stats);
			if (!IsVisible)
				Show();
		}
	}
}
