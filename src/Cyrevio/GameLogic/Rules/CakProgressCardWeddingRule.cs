/*
 * Runs the wedding progress card. Each opponent with strictly more victory points than the active
 * player must give the active player up to two resource cards. The victory-point totals come from
 * the CAK or Seafarer/CAK-SF counting rules, selected by rule id. IsValid checks the announced and
 * chosen amounts. Apply moves the chosen cards from the giver to the active player.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using System;

namespace Cyrevio.GameLogic.Rules
{
    public class CakProgressCardWeddingRule
    {
        public static int GetAmountOfResourcesToHandOver(CyrevioGameState cyrevioGameState, int playerId)
        {
            int activePlayerId = cyrevioGameState.Match.GetActivePlayerId(cyrevioGameState);
            // The active player never gives cards to themselves.
            if (activePlayerId == playerId)
            {
                return 0;
            }

            int activePlayerVP = 0;
            int playerVP = 0;

            CyrevioGameRuleId ruleId = CyrevioGameUtils.GetRuleId(cyrevioGameState);

            // If the rule id matches neither expansion, both totals stay 0. Under the strict
            // comparison below, nobody then gives anything.
            if (CyrevioGameUtils.IsCakExpansion(ruleId))
            {
                activePlayerVP = CakVictoryPointsRule.GetTotalVictoryPoints(activePlayerId, cyrevioGameState);
                playerVP = CakVictoryPointsRule.GetTotalVictoryPoints(playerId, cyrevioGameState);
            }
            else if (CyrevioGameUtils.IsSeafarerOrCakSfExpansion(ruleId))
            {
                activePlayerVP = CakSfVictoryPointsRule.GetTotalVictoryPoints(activePlayerId, cyrevioGameState);
                playerVP = CakSfVictoryPointsRule.GetTotalVictoryPoints(playerId, cyrevioGameState);
            }

            // Strictly more points is required. With the active player at 6 VP, a player at 7 VP
            // gives cards but a player at 6 VP does not.
            if (playerVP > activePlayerVP)
            {
                return GetResourcesAmountToHandOver(cyrevioGameState, playerId);
            }

            return 0;
        }

        public static int GetResourcesAmountToHandOver(CyrevioGameState cyrevioGameState, int playerId)
        {
            int resourceCount = cyrevioGameState.Player[playerId].Inventory.Resources.GetTotalAmount();
            // The amount is capped at two. For example, 5 cards give 2, 1 card gives 1, and 0
            // cards give 0.
            return Math.Min(resourceCount, 2);
        }

        public static bool IsValid(CyrevioGameState cyrevioGameState, CommonGameActionState actionState, bool validationBeforeApply)
        {
            // A state that announces zero cards is rejected in both validation passes. This check
            // runs before the before-apply shortcut below.
            if (actionState.CyrevioGameActionState.AsWedding.ResourcesToHandOver == 0) return false;

            if (!validationBeforeApply)
            {
                return true;
            }

            ProgressCardWedding_GameActionState asChampion = actionState.CyrevioGameActionState.AsWedding;

            // The announced amount must still equal min(total, 2) for the player's current hand.
            if (asChampion.ResourcesToHandOver != GetResourcesAmountToHandOver(cyrevioGameState, actionState.PlayerId.Value))
            {
                return false;
            }

            // A null ChosenResources skips the count check. Otherwise the chosen cards must total
            // exactly the announced amount.
            if ((asChampion.ChosenResources != null) && (asChampion.ChosenResources.GetTotalAmount() != asChampion.ResourcesToHandOver))
            {
                // hat the selected number of cards ?
                return false;
            }

            return true;
        }

        public static void Apply(CyrevioGameState cyrevioGameState, CommonGameActionState actionState)
        {
            ProgressCardWedding_GameActionState asChampion = actionState.CyrevioGameActionState.AsWedding;
            // The cards are subtracted from the giving player first and then added to whoever is
            // the active player when Apply runs.
            cyrevioGameState.Player[actionState.PlayerId.Value].Inventory.Resources.Sub(asChampion.ChosenResources);
            int activePlayerId = cyrevioGameState.Match.GetActivePlayerId(cyrevioGameState);
            cyrevioGameState.Player[activePlayerId].Inventory.Resources.Add(asChampion.ChosenResources);
        }

        public static bool IsCardPlayable(CommonGameState gameState)
        {
            foreach (CommonPlayerState commonPlayerState in gameState.CommonPlayerStates)
            {
                // The card can be played when at least one player would give one or more cards.
                if (GetAmountOfResourcesToHandOver(gameState.CyrevioGameState, commonPlayerState.Id) > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
