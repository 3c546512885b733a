/*
 * Adapts the trade advance dice event to the base resource selection handler. The overrides take
 * the selectable regions from the action's trade advance data and let
 * BaseDiceEventTradeAdvanceRule record each chosen region and decide when selection is complete.
 * The handler is bound to the trade advance gain resources action id, using the gain resources
 * selection type.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Rules;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Utilities;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
	public class RivalsHandleDiceEventTradeAdvance : RivalsHandleBaseResourceSelection
    {
        protected override List<RivalsCardData> GetSelectableRegions(CommonGameActionState actionState)
        {
            // Returns the action's list directly, so the possible regions come entirely from the
            // action state.
            return actionState.RivalsGameActionState.TradeAdvanceData.PossibleRegions;
        }

        protected override void SaveChosenRegion(RivalsGameActionState action, RivalsCardData data)
        {
            BaseDiceEventTradeAdvanceRule.AddChosenRegion(action, data);
        }

        protected override bool IsSelectionComplete(RivalsGameActionState action)
        {
            return BaseDiceEventTradeAdvanceRule.IsActionCompleted(action);
        }

        protected override RivalsGameActionId GetRivalsGameActionId()
        {
            return RivalsGameActionId.Base_DiceEventTradeAdvanceGainResources;
        }
        protected override RivalsHandleBaseRegionSelectionType GetSelectionType()
        {
            return RivalsHandleBaseRegionSelectionType.GainResources;
        }
    }
}
