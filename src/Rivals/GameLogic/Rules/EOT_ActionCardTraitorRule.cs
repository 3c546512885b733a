/*
 * Lets the active player play the Traitor card in the base action phase to take one card from the
 * opponent's hand. IsValidEnter checks the turn, the context, that the opponent holds any card,
 * and that the hand index points at Traitor. SetupTraitorPlayAction records the target amount and
 * the opponent's hand for selection. ApplyTraitorPlay moves the selected cards from that hand to
 * the player's and records them for the game log and the AI data. The opponent is found by
 * flipping the id between 0 and 1.
 */
using System;
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public static class EOT_ActionCardTraitorRule
    {
        /// <summary>
        /// Cards the player may take per play; IsValidTraitorPlay rejects more selected indices
        /// than this.
        /// </summary>
        public const int stolenHandCardsAmount = 1;
        public const RivalsCardIds cardID = RivalsCardIds.EOT_Traitor;

        public static bool IsValidEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;

            if (action.PlayerId.Value != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState))
            {
                return false;
            }

            if (!TraitorCardPlayable(commonGameState, action.PlayerId.Value))
            {
                return false;
            }

            if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(rivalsGameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.EOT_Traitor))
            {
                return false;
            }

            return true;
        }

        public static bool TraitorCardPlayable(CommonGameState commonGameState, int playerID)
        {
            if (commonGameState.ContextState.CurrentContextId.RivalsContextId.Value != RivalsGameActionContextId.Base_ActionPhase)
            {
                return false;
            }
            
            // The opponent index is 1 for player 0 and 0 for any other id; an empty opponent hand
            // blocks the play.
            if (
                commonGameState.RivalsGameState.PlayerState[playerID == 0 ? 1 : 0].HandCards.Count <= 0
            )
            {
                return false;
            }

            if (!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID, RivalsCardIds.EOT_Traitor))
            {
                return false;
            }

            return true;
        }

        public static void SetupTraitorPlayAction(CommonGameState commonGameState, CommonGameActionState action, int playerID)
        {
            action.RivalsGameActionState.EotTraitorStealCard = EOTTraitorStealCard.CreateEmpty();
            action.RivalsGameActionState.EotTraitorStealCard.TargetAmount = stolenHandCardsAmount;
            int opponentID = playerID == 0 ? 1 : 0;
            // Selection indices later refer to positions in this hand list.
            action.RivalsGameActionState.EotTraitorStealCard.EnemyHandCards = commonGameState.RivalsGameState.PlayerState[opponentID].HandCards;
        }

        public static bool IsValidTraitorPlay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;

            if (action.PlayerId.Value != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState))
            {
                return false;
            }

            if (validationBeforeApply)
            {
                // Only an upper bound: selecting no card passes, and Apply then does nothing.
                if (action.RivalsGameActionState.EotTraitorStealCard.SelectedCardIndices.Count > action.RivalsGameActionState.EotTraitorStealCard.TargetAmount)
                {
                    return false;
                }
            }

            return true;
        }

        public static void ApplyTraitorPlay(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
        {
            if (action.EotTraitorStealCard.SelectedCardIndices.Count > 0)
            {
                // Sorted ascending so the loop below can remove from the highest index down.
                action.EotTraitorStealCard.SelectedCardIndices.Sort();

                List<RivalsGameCardState> playerHandCards = commonGameState.RivalsGameState.PlayerState[playerID].HandCards;
                int opponentID = playerID == 0 ? 1 : 0;
                List<RivalsGameCardState> enemyHandCards = commonGameState.RivalsGameState.PlayerState[opponentID].HandCards;
                // A fresh AIData is created only when at least one card is taken, replacing any
                // earlier one.
                action.AiData = AIData.CreateEmpty();

                // Removing from the end keeps lower indices valid. With selections [1, 3], index 3
                // is removed first, and 1 then still points at the same card; in ascending order
                // the card at 3 would shift to 2.
                for (int indexOfCards = action.EotTraitorStealCard.SelectedCardIndices.Count - 1; indexOfCards >= 0 ; indexOfCards--)
                {
                    int indexToRemove = action.EotTraitorStealCard.SelectedCardIndices[indexOfCards];
                    RivalsGameCardState stealCard = enemyHandCards[indexToRemove];
                    // Overwritten on each pass, so with several picks it ends on the card at the
                    // lowest index.
                    action.EotTraitorStealCard.GamelogChosenCard = stealCard.CardData;
                    playerHandCards.Add(stealCard);
                    action.AiData.AffectedCardsForAI.Add(stealCard.CardData);
                    enemyHandCards.RemoveAt(indexToRemove);
                }
            }
        }

    }
}
