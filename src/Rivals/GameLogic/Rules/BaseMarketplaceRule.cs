/*
 * Lets a player who owns a marketplace add one resource to one of their own regions when the
 * rolled production number pays the opponent from more regions than it pays them.
 * SetupMarketplaceAction fills the action's TargetFields with the eligible region states.
 * TryToSelectCard checks the player's pick with IsSelectedCardValid and stores it as
 * ChosenBoardCard. IsValid gates the action, and Apply rotates the chosen region by one step.
 * Every setup call shares the static possibleResourceTypes set and rebuilds it.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules {

    public class BaseMarketplaceRule {

        /// <summary>
        /// Scratch set of the resource types the opponent produces on the current roll; being
        /// static, it is shared by all calls and cleared at the start of each setup.
        /// </summary>
        private static HashSet<RivalsCardAttribute> possibleResourceTypes = new HashSet<RivalsCardAttribute>();

        /// <summary>
        /// Returns early without touching TargetFields when the player has no marketplace or is not
        /// behind on the roll; IsValid then rejects the action if TargetFields is null or empty.
        /// </summary>
        public static void SetupMarketplaceAction(CommonGameState commonGameState, CommonGameActionState action, int playerID) {

            RivalsPrincipalityState instigatorPrincipalityState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

            if (!RivalsPrincipalityManager.cards.HasMarketplace(instigatorPrincipalityState)) {
                return;
            }

            // Assumes a two-player game with IDs 0 and 1; any ID other than 0 maps to opponent 0.
            int otherPlayerId;
            if (playerID == 0) {
                otherPlayerId = 1;
            } else {
                otherPlayerId = 0;
            }

            RivalsPrincipalityState otherPlayerPrincipalityState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(otherPlayerId);

            int diceProduction = commonGameState.RivalsGameState.MatchState.DieProduction.Value;
            int instigatorRegionsOnCurrentDice = RivalsPrincipalityManager.regions.GetAmountOfRegionsForDiceValue(instigatorPrincipalityState, diceProduction);
            int otherRegionsOnCurrentDice = RivalsPrincipalityManager.regions.GetAmountOfRegionsForDiceValue(otherPlayerPrincipalityState, diceProduction);

            // Only a player with strictly fewer regions on the rolled number qualifies: 2 versus 2
            // returns without setup, while 1 versus 2 continues.
            if (instigatorRegionsOnCurrentDice >= otherRegionsOnCurrentDice) {
                return;
            }

            // Only the keys are used, so a resource type counts if the opponent has any region of
            // it on this roll, whatever the count.
            Dictionary<RivalsCardAttribute, int> possibleTypes = RivalsPrincipalityManager.regions.GetRegionsForDiceValue(otherPlayerPrincipalityState, diceProduction);

            possibleResourceTypes.Clear();
            foreach (KeyValuePair<RivalsCardAttribute, int> pair in possibleTypes) {
                possibleResourceTypes.Add(pair.Key);
            }

            // Candidates are the player's own regions, special ones included, whose resource
            // matches one of those types and which hold fewer than 3 resources; a region at 3 is
            // full and skipped.
            action.RivalsGameActionState.TargetFields = BaseSelectedFields.CreateEmpty();
            List<RivalsCardData> allRegionCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(instigatorPrincipalityState);
            foreach (RivalsCardData regionCard in allRegionCards) {
                if (!possibleResourceTypes.Contains(regionCard.GetResourceType())) {
                    continue;
                }

                RivalsGameCardState regionCardState = regionCard.GetCardState(instigatorPrincipalityState);
                if (regionCardState.GetTotalAttributeAmountFromRotation() >= 3) {
                    continue;
                }

                action.RivalsGameActionState.TargetFields.SelectedFields.Add(regionCardState);
            }
        }

        /// <summary>
        /// Matches on CardData rather than on the state object, so any state for an offered card
        /// passes; the 3-resource cap is checked again because the region may have filled since
        /// setup.
        /// </summary>
        public static bool IsSelectedCardValid(RivalsGameActionState action, RivalsGameCardState card) {
            if (card == null) {
                return false;
            }

            bool validCardSelection = false;
            foreach (RivalsGameCardState selectedCard in action.TargetFields.SelectedFields) {
                if (selectedCard.CardData.Equals(card.CardData)) {
                    validCardSelection = true;
                    break;
                }
            }
            if (!validCardSelection) {
                return false;
            }

            if (card.GetTotalAttributeAmountFromRotation() >= 3) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ChosenBoardCard changes only when the pick passes validation; a rejected pick leaves the
        /// earlier choice in place.
        /// </summary>
        public static bool TryToSelectCard(RivalsGameActionState action, RivalsGameCardState card) {
            if (!IsSelectedCardValid(action, card)) {
                return false;
            }
            action.ChosenBoardCard = card;
            return true;
        }

        /// <summary>
        /// Without validationBeforeApply it only checks that setup offered at least one target;
        /// with it, ChosenBoardCard must also still be a valid pick.
        /// </summary>
        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply = false) {
            if (action.RivalsGameActionState.TargetFields == null || action.RivalsGameActionState.TargetFields.SelectedFields.Count <= 0) {
                return false;
            }

            if (validationBeforeApply && !IsSelectedCardValid(action.RivalsGameActionState, action.RivalsGameActionState.ChosenBoardCard)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks the card state up again in the board principality from the chosen card's data,
        /// then adds one resource by rotating it one step.
        /// </summary>
        public static void Apply(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
            RivalsPrincipalityState playerState = rivalsGameState.BoardState.Principalities[playerID];
            RivalsGameCardState chosenRegion = action.ChosenBoardCard.CardData.GetCardState(playerState);
            chosenRegion.IncreaseRotation(1, playerState);
        }
    }
}
