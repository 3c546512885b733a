/*
 * Shared checks for entering an action card play, parameterised by the card's playability test and
 * id, so card rules can reuse one sequence.
 */
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;
using System;

namespace Rivals.GameLogic.Rules
{
    public static class RivalsActionCardRuleBase
    {
        /// <summary>
        /// Checks the active player, then the supplied playability delegate, then, only when
        /// validationBeforeApply is set, that the hand index points at cardID.
        /// </summary>
        public static bool IsValidActionCardEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply, Func<CommonGameState, int, bool> actionCardPlayable, RivalsCardIds cardID)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;

            if (action.PlayerId.Value != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState))
            {
                return false;
            }

            if (!actionCardPlayable(commonGameState, action.PlayerId.Value))
            {
                return false;
            }
        
            if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(rivalsGameState, action.RivalsGameActionState, action.PlayerId.Value, cardID))
            {
                return false;
            }

            return true;
        }
    
        /// <summary>
        /// True only when the current context equals the given one and the player's hand holds
        /// cardID.
        /// </summary>
        public static bool IsMatchingActionCardContextAndCardID(CommonGameState commonGameState, int playerID, RivalsGameActionContextId context, RivalsCardIds cardID)
        {
            if (commonGameState.ContextState.CurrentContextId.RivalsContextId.Value != context)
            {
                return false;
            }

            if (!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID, cardID))
            {
                return false;
            }

            return true;
        }

    }
}
