/*
 * Configures the shared base resource-selection flow for the merchant define-resources action.
 * Candidates come from the merchant gain regions. Recording a choice and deciding completion are
 * both delegated to the define-resources rule, so that rule alone governs what counts as a valid,
 * finished selection.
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
	public class RivalsHandleMerchantDefineResources : RivalsHandleBaseResourceSelection
	{
		protected override List<RivalsCardData> GetSelectableRegions(CommonGameActionState actionState)
		{
			return actionState.RivalsGameActionState.EogMerchantGainRegions.PossibleRegions;
		}

		protected override void SaveChosenRegion(RivalsGameActionState action, RivalsCardData data)
		{
			Rivals.GameLogic.Rules.EOGActionCardMerchantRuleDefineResources.AddChosenRegion(action, data);
		}

		protected override bool IsSelectionComplete(RivalsGameActionState action)
		{
			return Rivals.GameLogic.Rules.EOGActionCardMerchantRuleDefineResources.IsActionCompleted(action);
		}

		protected override RivalsGameActionId GetRivalsGameActionId()
		{
			return RivalsGameActionId.EOG_ActionCardMerchantDefineResources;
		}

		protected override RivalsHandleBaseRegionSelectionType GetSelectionType()
		{
			return RivalsHandleBaseRegionSelectionType.GainResources;
		}
	}
}
