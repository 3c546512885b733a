/*
 * Lets the player pick feud buildings through the select-from-list base. The base asks for the
 * handled action id, the candidate cards and a target count of three, then hands back the player's
 * selection, which is written into the feud state before the action is played.
 */
using Common.GameLogic.Unity;
using Rivals.Unity;
using System.Collections.Generic;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleEventCardFeud : RivalsHandleActionSelectFromListBase
    {
        protected override RivalsGameActionId GetHandledGameActionID()
        { return RivalsGameActionId.Base_EventCardFeudSelectPossibleBuildings; }

        protected override List<RivalsCardData> GetSelectableCards()
        { return handledAction.RivalsGameActionState.AsFeud.Candidates; }

        protected override int GetTargetAmount()
        { return 3; }

        protected override void PlayActionWithSelection( List<RivalsCardData> _selection)
        {
            handledAction.RivalsGameActionState.AsFeud.SelectedCandidates = _selection;
            UnityPlayerController.Instance.PlayAction(handledAction);
        }
    }
}
