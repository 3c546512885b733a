/*
 * Configures the shared base resource-selection flow for the merchant pay-resources action. The
 * candidates are the merchant pay regions, shown with pay-style highlighting. Both recording a
 * chosen region and deciding that enough were chosen are delegated to the pay-resources rule.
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
	public class RivalsHandleMerchantPayResources : RivalsHandleBaseResourceSelection
	{
		protected override List<RivalsCardData> GetSelectableRegions(CommonGameActionState actionState)
		{
			return actionState.RivalsGameActionState.EogMerchantPayRegions.PossibleRegions;
		}

		protected override void SaveChosenRegion(RivalsGameActionState action, RivalsCardData data)
		{
			Rivals.GameLogic.Rules.EOGActionCardMerchantRulePayResources.AddChosenRegion(action, data);
		}

		protected override bool IsSelectionComplete(RivalsGameActionState action)
		{
			return Rivals.GameLogic.Rules.EOGActionCardMerchantRulePayResources.IsActionCompleted(action);
		}

		protected override RivalsGameActionId GetRivalsGameActionId()
		{
			return RivalsGameActionId.EOG_ActionCardMerchantPayResources;
		}

		protected override RivalsHandleBaseRegionSelectionType GetSelectionType()
		{
			return RivalsHandleBaseRegionSelectionType.PayResources;
		}
	}
}
