/*
 * Handles the Reiner action card, which is playable in the dice-roll context before a die event is
 * set. IsValid checks the active player, ReinerCardPlayable and the hand card index. Apply fixes
 * the die event, adds one bonus celebration resource for the player, then marks and discards the
 * card.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules {
    public static class EOG_ActionCardReinerRule {
        public const int reinerCelebrationBonus = 1;

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState,
            bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
            if (action.PlayerId.Value != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState)) {
                return false;
            }

            if (!ReinerCardPlayable(commonGameState, action.PlayerId.Value)) {
                return false;
            }

            if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(
                    rivalsGameState, action.RivalsGameActionState,
                    action.PlayerId.Value, RivalsCardIds.EOG_Reiner)) {
                return false;
            }

            return true;
        }

        public static void Apply(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
        {
            RivalsPrincipalityState principality =
                commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            // Setting DieEvent makes ReinerCardPlayable reject further plays, because it refuses
            // whenever DieEvent has a value.
            commonGameState.RivalsGameState.MatchState.DieEvent = 3;
            // The bonus list is created on first use with one zero slot per player, so playerID
            // must be 0 or 1 to index it.
            if (commonGameState.RivalsGameState.IntermediateState.BonusCelebrationResourcesByPlayer == null) {
                commonGameState.RivalsGameState.IntermediateState.BonusCelebrationResourcesByPlayer =
                    new List<int>() {0, 0};
            }

            commonGameState.RivalsGameState.IntermediateState.BonusCelebrationResourcesByPlayer[playerID] += 1;

            BaseSharedRules.MarkPlayActionCard(commonGameState.RivalsGameState, action, playerID);
            BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(commonGameState.RivalsGameState, action, playerID);
        }

        public static bool ReinerCardPlayable(CommonGameState commonGameState, int playerID)
        {
            if (commonGameState.ContextState.CurrentContextId.RivalsContextId.Value !=
                RivalsGameActionContextId.Base_RollDice) {
                return false;
            }

            // Once a die event is set, Reiner can no longer be played.
            if (commonGameState.RivalsGameState.MatchState.DieEvent.HasValue) {
                return false;
            }

            if (!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID,
                    RivalsCardIds.EOG_Reiner)) {
                return false;
            }

            return true;
        }
    }
}
