/*
 * Configures the shared base resource-selection flow for the merchant store-resources action.
 * Candidates are read from the merchant pay regions and shown with gain-style highlighting.
 * Recording each chosen region and deciding completion are both delegated to the store-resources
 * rule.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
	/// <summary>
	/// Unity refuses a second copy of this component on the same GameObject.
	/// </summary>
	[DisallowMultipleComponent]
	public class RivalsHandleMerchantStoreResources : RivalsHandleBaseResourceSelection
	{
		protected override List<RivalsCardData> GetSelectableRegions(CommonGameActionState actionState)
		{
			return actionState.RivalsGameActionState.EogMerchantPayRegions.PossibleRegions;
		}

		protected override void SaveChosenRegion(RivalsGameActionState action, RivalsCardData data)
		{
			Rivals.GameLogic.Rules.EOGActionCardMerchantRuleStoreResources.AddChosenRegion(action, data);
		}

		protected override bool IsSelectionComplete(RivalsGameActionState action)
		{
			return Rivals.GameLogic.Rules.EOGActionCardMerchantRuleStoreResources.IsActionCompleted(action);
		}

		protected override RivalsGameActionId GetRivalsGameActionId()
		{
			return RivalsGameActionId.EOG_ActionCardMerchantStoreResources;
		}

		protected override RivalsHandleBaseRegionSelectionType GetSelectionType()
		{
			return RivalsHandleBaseRegionSelectionType.GainResources;
		}
	}
}
