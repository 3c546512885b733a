/*
 * Configures the shared base resource-selection flow for the trade master gain-resources action.
 * Candidates come from the trade master gain regions and are shown with gain-style highlighting.
 * The gain-resources rule both records each chosen region and decides when the selection is
 * complete.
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
	public class RivalsHandleTradeMasterGainResources : RivalsHandleBaseResourceSelection
	{
		protected override List<RivalsCardData> GetSelectableRegions(CommonGameActionState actionState)
		{
			return actionState.RivalsGameActionState.EogTradeMasterGainRegions.PossibleRegions;
		}

		protected override void SaveChosenRegion(RivalsGameActionState action, RivalsCardData data)
		{
			Rivals.GameLogic.Rules.EOGActionCardTradeMasterRuleGainResources.AddChosenRegion(action, data);
		}

		protected override bool IsSelectionComplete(RivalsGameActionState action)
		{
			return Rivals.GameLogic.Rules.EOGActionCardTradeMasterRuleGainResources.IsActionCompleted(action);
		}

		protected override RivalsGameActionId GetRivalsGameActionId()
		{
			return RivalsGameActionId.EOG_ActionCardTradeMasterGainResources;
		}

		protected override RivalsHandleBaseRegionSelectionType GetSelectionType()
		{
			return RivalsHandleBaseRegionSelectionType.GainResources;
		}
	}
}
