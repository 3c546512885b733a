/*
 * Configures the shared base resource-selection flow for the Gudrun gold-gain action. It supplies
 * the action id, the possible gold regions, gain-style highlighting, how a chosen region is
 * recorded and the Gudrun rule that reports when enough were gained.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Model
{
	public class RivalsHandleGudrunGoldGain : RivalsHandleBaseResourceSelection
	{
		protected override RivalsGameActionId GetRivalsGameActionId()
		{
			return RivalsGameActionId.EOG_ActionCardGudrunGain;
		}

		protected override List<RivalsCardData> GetSelectableRegions(CommonGameActionState actionState)
		{
			return actionState.RivalsGameActionState.EogGudrunGoldGainRegions.PossibleGoldRegions;
		}

		protected override RivalsHandleBaseRegionSelectionType GetSelectionType()
		{
			return RivalsHandleBaseRegionSelectionType.GainResources;
		}

		protected override bool IsSelectionComplete(RivalsGameActionState action)
		{
			return Rivals.GameLogic.Rules.EOGActionCardGudrunRule.CheckAmountOfGainedResources(action);
		}

		protected override void SaveChosenRegion(RivalsGameActionState action, RivalsCardData data)
		{
			// Appends rather than replaces, so chosen regions build up in ChosenGoldRegions.
			action.EogGudrunGoldGainRegions.ChosenGoldRegions.Add(data);
		}
	}
}
