/*
 * Decides whether the AI plays a Trade Monopoly card and which commodity it names. Easy difficulty
 * only looks for commodities for the preferred improvement. Other levels try, in order: an
 * emergency, zero income with no improvement, a third improvement, a metropolis, then trading.
 * SetupAction converts the index to a commodity type.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;

using Cyrevio.GameLogic.Controllers;
using Cyrevio.GameLogic.Controllers.Data;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;

using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
	/**
	monopoly card for commodity
	*/
	internal class TradeMonopolyCard : ProgressCard
	{
		private ResourceIndex resourceIndexToChoose;

		public TradeMonopolyCard( CyrevioPlayerDataCache aiData )
		: base(aiData)
		{
			// A metropolis emergency raises DecisionNr from 31 to 44.
			if(ProgressCards.HasMetropolisEmergency( aiData ))
				DecisionNr = 44;
			else
				DecisionNr = 31;
			SequenceNr = 310;

			Type = ProgressCardType.TradeMonopoly;

			ShouldPlay = false;

			if( aiData.Difficulty == AIDifficulty.Easy ){
				ShouldPlay = ResourceEngine.FindCommoditiesForPreferedImprovement(aiData, 2, out resourceIndexToChoose);
			} else {
				// Short-circuiting leaves the first successful check's choice in
				// resourceIndexToChoose and skips the later checks, so this order is the priority.
				ShouldPlay = ResourceEngine.FindCommoditiesToSolveEmergency(aiData, 1, out resourceIndexToChoose)
					||ResourceEngine.FindCommodityForZeroIncomeAndZeroImprovement(aiData, out resourceIndexToChoose)
					||ResourceEngine.FindCommoditesFor3rdImprovement(aiData, 2, out resourceIndexToChoose)
					||ResourceEngine.FindCommoditesForMetropolis(aiData, 2, out resourceIndexToChoose)
					||ResourceEngine.FindCommoditesForTrading(aiData, 2, out resourceIndexToChoose);
			}
		}

		public override void SetupAction( ref CommonGameActionState action )
		{
			action.CyrevioGameActionState.AsResourceTypeToChoose.ChosenCommodityType = ResourceEngine.ResourceIndexToCakResourceType( resourceIndexToChoose );
		}
	}
}
