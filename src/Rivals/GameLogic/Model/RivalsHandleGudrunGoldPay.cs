/*
 * Configures the shared base resource-selection flow for the Gudrun gold-pay action. It supplies
 * the action id, the possible gold regions to pay from, pay-style highlighting, how a paid region
 * is recorded and the Gudrun rule that reports when enough were paid.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Model
{
	public class RivalsHandleGudrunGoldPay : RivalsHandleBaseResourceSelection
	{
		protected override RivalsGameActionId GetRivalsGameActionId()
		{
			return RivalsGameActionId.EOG_ActionCardGudrunPay;
		}

		protected override List<RivalsCardData> GetSelectableRegions(CommonGameActionState actionState)
		{
			return actionState.RivalsGameActionState.EogGudrunGoldPayRegions.PossibleGoldRegions;
		}

		protected override RivalsHandleBaseRegionSelectionType GetSelectionType()
		{
			return RivalsHandleBaseRegionSelectionType.PayResources;
		}

		protected override bool IsSelectionComplete(RivalsGameActionState action)
		{
			return Rivals.GameLogic.Rules.EOGActionCardGudrunRule.CheckAmountOfPaidResources(action);
		}

		protected override void SaveChosenRegion(RivalsGameActionState action, RivalsCardData data)
		{
			// Appends rather than replaces, so paid regions build up in ChosenGoldRegions.
			action.EogGudrunGoldPayRegions.ChosenGoldRegions.Add(data);
		}
	}
}
