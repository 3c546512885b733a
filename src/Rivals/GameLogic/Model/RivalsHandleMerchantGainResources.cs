/*
 * Configures the shared base resource-selection flow for the merchant gain-resources action. The
 * candidates are the merchant gain regions, and the highlighting style comes from
 * GetSelectionType. Storing each chosen region and judging when the selection is complete are both
 * handed to the gain-resources rule.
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
	public class RivalsHandleMerchantGainResources : RivalsHandleBaseResourceSelection
	{
		protected override List<RivalsCardData> GetSelectableRegions(CommonGameActionState actionState)
		{
			return actionState.RivalsGameActionState.EogMerchantGainRegions.PossibleRegions;
		}

		protected override void SaveChosenRegion(RivalsGameActionState action, RivalsCardData data)
		{
			Rivals.GameLogic.Rules.EOGActionCardMerchantRuleGainResources.AddChosenRegion(action, data);
		}

		protected override bool IsSelectionComplete(RivalsGameActionState action)
		{
			return Rivals.GameLogic.Rules.EOGActionCardMerchantRuleGainResources.IsActionCompleted(action);
		}

		protected override RivalsGameActionId GetRivalsGameActionId()
		{
			return RivalsGameActionId.EOG_ActionCardMerchantGainResources;
		}

		protected override RivalsHandleBaseRegionSelectionType GetSelectionType()
		{
			return RivalsHandleBaseRegionSelectionType.PayResources;
		}
	}
}
