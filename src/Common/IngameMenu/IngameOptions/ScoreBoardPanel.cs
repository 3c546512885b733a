using Common.GameLogic.Controllers;
using Common.IngameMenu.ViewControllers;

namespace Common.IngameMenu.IngameOptions
{
	/// <summary>The scoreboard on the mobile in-game options: a ScoreBoardController whose entries the options fill in.</summary>
	public class ScoreBoardPanel : ScoreBoardController
	{
		/// <summary>
		/// Runs the controller's start handling with the event passed in, so the options decide
		/// when the entries are filled.
		/// </summary>
		public void InstantiatePlayerScores(DelayedControllerEvent delayedEvent)
		{
			OnStartDelegate(delayedEvent);
		}
	}
}
