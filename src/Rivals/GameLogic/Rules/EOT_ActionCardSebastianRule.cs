/*
 * Decides when the Sebastian card can be played to protect a player from the next event card, and
 * applies or cancels that protection. Protection is held as a player-id list in
 * IntermediateState.PlayerProtectedAgainstNextEventCard; ApplySebastian leaves exactly the playing
 * player in it, and CancelSebastian drops the whole list. Playability needs one of three event
 * contexts, each with its own condition on strength or trade points, plus a building in the
 * principality and the card in hand. No active-player check is made, so either player can play it.
 */
using System.Collections.Generic;
using System.Linq;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public static class EOT_ActionCardSebastianRule
    {
        public static bool IsValidSebastian(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;

            // A player already listed as protected cannot play the card again; a null list means
            // nobody is protected.
            if (
                commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard != null
                && commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard.Contains(action.PlayerId.Value)
            )
            {
                return false;
            }

            if (!SebastianPlayable(commonGameState, action.PlayerId.Value))
            {
                return false;
            };

            if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(rivalsGameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.EOT_Sebastian))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks only playability, not the protection list or the hand index, so cancelling is
        /// allowed whenever the card is playable.
        /// </summary>
        public static bool IsValidSebastianCancelPlayable(CommonGameActionState action, CommonGameState commonGameState)
        {
            if (!SebastianPlayable(commonGameState, action.PlayerId.Value))
            {
                return false;
            };

            return true;
        }

        public static void CancelSebastian(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
        {
            // Clears protection for every player, not just playerID, since the list is dropped
            // whole.
            commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard = null;
        }

        public static bool SebastianPlayable(CommonGameState commonGameState, int playerID)
        {
            RivalsPrincipalityState principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

            // Compares the nullable context id directly, so a null id matches none of the three
            // and returns false.
            if (
                commonGameState.ContextState.CurrentContextId.RivalsContextId != RivalsGameActionContextId.EOT_SebastianProtectsFromFeud
                && commonGameState.ContextState.CurrentContextId.RivalsContextId != RivalsGameActionContextId.EOT_SebastianProtectsFromFraternalFeud
                && commonGameState.ContextState.CurrentContextId.RivalsContextId != RivalsGameActionContextId.EOT_SebastianProtectsFromRiots
            )
            {
                return false;
            }

            // The building condition sits outside the feud-only clause, so in all three contexts a
            // principality with no building cards rejects the play. The feud context also needs
            // the enemy to have a strength advantage.
            if (
                (
                    commonGameState.ContextState.CurrentContextId.RivalsContextId == RivalsGameActionContextId.EOT_SebastianProtectsFromFeud
                    && !BaseSharedEventCardRule.HasEnemyStrengthAdvantage(commonGameState, playerID)
                )
                || RivalsPrincipalityManager.cards.GetHashedCardsByCategory(principality, RivalsCardCategory.Building).Count == 0
            )
            {
                return false;
            }

            // The fraternal feud context likewise needs an enemy strength advantage.
            if (
                commonGameState.ContextState.CurrentContextId.RivalsContextId == RivalsGameActionContextId.EOT_SebastianProtectsFromFraternalFeud
                && !BaseSharedEventCardRule.HasEnemyStrengthAdvantage(commonGameState, playerID)
            )
            {
                return false;
            }

            // In the riots context the player must have strength or a trade point.
            if (
                commonGameState.ContextState.CurrentContextId.RivalsContextId == RivalsGameActionContextId.EOT_SebastianProtectsFromRiots
                && !BaseSharedEventCardRule.HasPlayerStrengthOrTradePoint(commonGameState, playerID)
            )
            {
                return false;
            }

            if (!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID, RivalsCardIds.EOT_Sebastian))
            {
                return false;
            }

            return true;
        }

        public static void ApplySebastian(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
        {
            // Reuses the list when one exists; either way it ends up holding only playerID.
            if (commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard == null)
            {
                commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard = new List<int>();
            } else
            {
                commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard.Clear();
            }
            
            commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard.Add(playerID);
            // Marks the card as played before discarding it from the hand index carried by the
            // action.
            BaseSharedRules.MarkPlayActionCard(commonGameState.RivalsGameState, action, playerID);
            BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(commonGameState.RivalsGameState, action, playerID);
        }
    }
}
