/*
 * Rules for the feud dice event between two players. The player holding strength advantage
 * (principality 0 is checked before 1) toggles up to three cards from the feud's Candidates into
 * SelectedCandidates. The other player then picks one card from the intermediate state's
 * SelectedCardsData as SelectedCard, and DestroyBuilding discards it and records it for the AI.
 * The feud counts as playable only when no player is protected against events, someone holds
 * strength advantage, and the opponent owns at least one building.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rivals.GameLogic.Model;
using System;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public static class BaseDiceEventCardFeudRule
    {
        /// <summary>
        /// Every card of the Building category in the player's principality counts, with no further
        /// filter; the list comes straight from the cards manager.
        /// </summary>
        public static List<RivalsCardData> GetDestroyableBuildings(RivalsGameState gameState, int playerID)
        {
            var playerPrincipalityState = gameState.GetPrincipalityStateForPlayer(playerID);
            var buildings = RivalsPrincipalityManager.cards.GetHashedCardsByCategory(playerPrincipalityState, RivalsCardCategory.Building);

            return buildings;
        }

        public static int? GetPlayerWithStrengthAdvantage(RivalsGameState gameState)
        {
            //Initialize in result value to null to be safe for endless loop (bad ai not being able to resolve ai action)
            int? result = null;

            bool strengthPlayerOneFlag = gameState.BoardState.Principalities[0].HasStrengthAdvantage;
            bool strengthPlayerTwoFlag = gameState.BoardState.Principalities[1].HasStrengthAdvantage;

            // Player 0 is tested first, so if both flags were set player 0 would win; with neither
            // set the result stays null.
            if (strengthPlayerOneFlag)
            {
                result = 0;
            }
            else if (strengthPlayerTwoFlag)
            {
                result = 1;
            }

            return result;
        }

        public static bool IsFeudPlayable(CommonGameState gameState)
        {
            // Protection of either player against events blocks the feud before any strength
            // check.
            if (BaseSharedEventCardRule.IsAnyPlayerProtectedAgainstEvent(gameState))
            {
                return false;
            }

            RivalsGameState rivalsGameState = gameState.RivalsGameState;

            int? playerWithStrengthAdvantage = GetPlayerWithStrengthAdvantage(rivalsGameState);

            bool isDestroyable = false;
            if (playerWithStrengthAdvantage != null)
            {
                // Two-player rule: the opponent is 1 when the advantaged player is 0, otherwise 0.
                int otherPlayerID = playerWithStrengthAdvantage.Value == 0 ? 1 : 0;
                isDestroyable = GetDestroyableBuildings(gameState.RivalsGameState, otherPlayerID).Count > 0;
            }

            return isDestroyable;
        }

        public static void DestroyBuilding(
            CommonGameState gameState,
            RivalsGameActionState action)
        {
            // SelectedCard must carry an owner, since Value on an empty nullable throws.
            int playerId = action.AsFeud.SelectedCard.OwnerPlayerID.Value;
            var card = action.AsFeud.SelectedCard;
            int? stackIndex = action.AsFeud.StackIndex;

            //drop to discard stack if no stackIndex is given
            BaseSharedCardRule.DiscardCardToDropStack(gameState, action, playerId, card, stackIndex, true);
            // A fresh AI record replaces any earlier one; with no stack index the recorded stack
            // is 0 from GetValueOrDefault.
            action.AiData = AIData.CreateEmpty();
            action.AiData.AffectedCardsForAI.Add(card);
            action.AiData.AffectedStackForAI.Add(stackIndex.GetValueOrDefault());
        }

        public static bool IsValidSelectCandidatesForPlayer(CommonGameState gameState, int playerId)
        {
            int? playerWithStrengthAdvantage = GetPlayerWithStrengthAdvantage(gameState.RivalsGameState);
            bool isFeaturePlayable = IsFeudPlayable(gameState);

            // True only when some player holds the advantage and it is this player; the feud must
            // also be playable.
            bool playerIdIsStrengthAdvantaged = playerWithStrengthAdvantage != null && (playerId == playerWithStrengthAdvantage && playerWithStrengthAdvantage.HasValue);

            return isFeaturePlayable && playerIdIsStrengthAdvantaged;
        }

        public static bool IsValidDestroyBuildingForPlayer(CommonGameState gameState, int playerId)
        {
            int? playerWithStrengthAdvantage = GetPlayerWithStrengthAdvantage(gameState.RivalsGameState);
            // Requires someone to hold strength advantage, since Value on null throws; only the
            // advantaged player's opponent may pick the building to destroy.
            int opponentId = playerWithStrengthAdvantage.Value == 0 ? 1 : 0;

            return playerId == opponentId;
        }

        /// <summary>
        /// Returns null if method is not available or false if removed true if added
        /// </summary>
        public static bool? AddSelectedToPossibleBuilding(CommonGameState gameState, CommonGameActionState action, RivalsCardData cardData)
        {
            // Toggle with three outcomes: null for a card outside Candidates or when the cap is
            // full, false after deselecting a card already chosen, true after adding. Example:
            // with five candidates and three chosen, a fourth card returns null while clicking one
            // of the three removes it and returns false.
            if (!IsCardCandidate(action, cardData)) { return null; }

            foreach (RivalsCardData c in action.RivalsGameActionState.AsFeud.SelectedCandidates)
            {
                if (c.Equals(cardData))
                {
                    // Returning right after Remove keeps the loop from continuing over the
                    // modified list.
                    action.RivalsGameActionState.AsFeud.SelectedCandidates.Remove(c);
                    return false;
                }
            }

            if (AllCandidatesSelected(action)) { return null; }
            action.RivalsGameActionState.AsFeud.SelectedCandidates.Add(cardData);
            return true;
        }

        public static bool AddSelectedToDestroyBuilding(CommonGameState gameState, CommonGameActionState action, RivalsCardData cardData)
        {
            if (!IsCardDestroyCandidate(gameState, cardData)) { return false; }

            // A single target: each valid call overwrites the previous SelectedCard.
            action.RivalsGameActionState.AsFeud.SelectedCard = cardData;

            return true;
        }

        private static bool IsCardCandidate(CommonGameActionState action, RivalsCardData card)
        {
            foreach (RivalsCardData o in action.RivalsGameActionState.AsFeud.Candidates)
            {
                if (o.Equals(card)) { return true; }
            }

            return false;
        }

        private static bool AllCandidatesSelected(CommonGameActionState action)
        {
            // The cap is three, or the candidate count if lower, e.g. two candidates allow only
            // two selections.
            int possibleCards = Mathf.Min(action.RivalsGameActionState.AsFeud.Candidates.Count, 3);
            if (action.RivalsGameActionState.AsFeud.SelectedCandidates.Count >= possibleCards) { return true; }

            return false;
        }

        private static bool IsCardDestroyCandidate(CommonGameState gameState, RivalsCardData card)
        {
            // Destroy targets are limited to cards held in the intermediate state's
            // SelectedCardsData, compared with Equals.
            foreach (RivalsCardData o in gameState.RivalsGameState.IntermediateState.SelectedCardsData)
            {
                if (o.Equals(card)) { return true; }
            }

            return false;
        }
    }
}
