/*
 * Decides whether the AI plays a Merchant Fleet card and which resource it names. The constructor
 * takes the first entry of TradingTable's sorted offer list that has at least 2 units and a trade
 * ratio above 2. SetupAction then puts one unit of that resource into the action's selection.
 */
using System.Collections.Generic;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;

using Cyrevio.GameLogic.Controllers;
using Cyrevio.GameLogic.Controllers.Data;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules.Trade;

using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Controllers.AI
{
	/**
	use merchant Fleet card at certain situations
	*/
	internal class MerchantFleetCard : ProgressCard
	{
		bool hasResourceToOffer;
		ResourceIndex resourceToOffer;

		public MerchantFleetCard( CyrevioPlayerDataCache aiData )
		: base( aiData )
		{
			DecisionNr = 27;
			SequenceNr = 510;

			Type = ProgressCardType.MerchantFleet;

			this.resourceToOffer = FindResourceToOffer( aiData , out hasResourceToOffer);

			ShouldPlay = hasResourceToOffer;
		}

		private ResourceIndex FindResourceToOffer( CyrevioPlayerDataCache aiData , out bool foundResource)
		{
			List<ResourceData> offers = TradingTable.GenerateSortedOfferList( aiData, null );

			ResourceVector sellBonus = TradeInitRule.GenerateCakTradeRatio(aiData.PlayerId, aiData.GameState).ToResourceVector();

			// The first qualifying offer wins, so the list's order sets the priority.
			foreach(ResourceData resData in offers){
				if( (resData.amount>=2) && (sellBonus[resData.resourceIndex]>2) ){
					foundResource = true;
					return resData.resourceIndex;
				}
			}
			// With no qualifying offer, Gold is returned, but foundResource is false, which leaves
			// ShouldPlay false.
			foundResource = false;
			return ResourceIndex.Gold;
		}

		public override void SetupAction( ref CommonGameActionState action )
		{
			action.CyrevioGameActionState.AsMerchantFleet.SelectedResource = new ResourceVector( resourceToOffer, 1).ToBundle();
		}
	}
}
