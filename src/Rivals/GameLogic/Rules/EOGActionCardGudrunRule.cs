/*
 * Runs a two-step gold transfer for the Gudrun action card: the active player raises gold on their
 * own regions, then the other player lowers gold on theirs by the same count. IsValidGudrunEnter
 * gates the card. SetupGudrunGainAction fills in the choices and the amount. ApplyGudrunGain
 * raises the chosen regions, discards the card and stores the amount in
 * IntermediateState.RivalsGudrunGoldAmount. SetupGudrunPayAction reads that stored amount for the
 * paying side, and ApplyGudrunPay lowers the paying regions and clears it, so the gain step must
 * be applied before the pay step is set up.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using UnityEngine;

namespace Rivals.GameLogic.Rules {
    public static class EOGActionCardGudrunRule {
        /// <summary>
        /// Gold allowed per pirate ship in the player's principality; GetObtainableAmountOfGold
        /// multiplies it by the ship count to get one cap on the gain.
        /// </summary>
        private const int goldPerShip = 2;
        private const RivalsCardAttribute targetResourceType = RivalsCardAttribute.Gold;

        /// <summary>
        /// Accepts the start of a Gudrun play only from the active player while GudrunPlayable
        /// holds. With validationBeforeApply, the action's hand card index must also point to a
        /// Gudrun card.
        /// </summary>
        public static bool IsValidGudrunEnter(CommonGameActionState action, CommonGameState commonGameState,
            bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
            if (action.PlayerId.Value != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState)) {
                return false;
            }

            if (!GudrunPlayable(commonGameState, action.PlayerId.Value)) {
                return false;
            }

            if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(
                    rivalsGameState, action.RivalsGameActionState,
                    action.PlayerId.Value, RivalsCardIds.EOG_Gudrun)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Playable only in the action phase, with Gudrun in hand, at least one own gold region
        /// below 3, at least one opposing gold region above 0, and at least one pirate ship.
        /// Without any one of these, GetObtainableAmountOfGold would return zero.
        /// </summary>
        public static bool GudrunPlayable(CommonGameState commonGameState, int playerID) {
            if (commonGameState
                .ContextState.CurrentContextId.RivalsContextId.Value !=
                RivalsGameActionContextId.Base_ActionPhase) {
                return false;
            }

            if (!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID,
                    RivalsCardIds.EOG_Gudrun)) {
                return false;
            }

            if (GetPossibleRegionsToGain(commonGameState, playerID).Count == 0) {
                return false;
            }

            if (GetPossibleRegionsToPay(commonGameState, playerID).Count == 0) {
                return false;
            }

            RivalsPrincipalityState principality =
                commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            if (RivalsPrincipalityManager.cards.GetCardsOfType(principality, RivalsCardIds.EOG_PirateShip).Count <=
                0) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The gain is made by the active player. Before apply, the number of chosen regions must
        /// equal GainAmount, and every chosen region must come from the possible list built by
        /// SetupGudrunGainAction.
        /// </summary>
        public static bool IsValidGudrunGain(CommonGameActionState action, CommonGameState commonGameState,
            bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
            if (action.PlayerId.Value != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState)) {
                return false;
            }

            if (validationBeforeApply) {
                if (!CheckAmountOfGainedResources(action.RivalsGameActionState)) {
                    return false;
                }

                foreach (RivalsCardData region in action.RivalsGameActionState.EogGudrunGoldGainRegions
                    .ChosenGoldRegions) {
                    if (!action.RivalsGameActionState.EogGudrunGoldGainRegions.PossibleGoldRegions.Contains(
                            region)) {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The paying player is the one who is not active. Id 0 maps to opponent 1 and any other id
        /// maps to 0, and that opponent must be the active player. Before apply, the chosen count
        /// must equal the stored amount and each choice must be among the possible pay regions.
        /// </summary>
        public static bool IsValidGudrunPay(CommonGameActionState action, CommonGameState commonGameState,
            bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
            int opponentPlayerId = action.PlayerId.Value == 0 ? 1 : 0;
            if (opponentPlayerId != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState)) {
                return false;
            }

            if (validationBeforeApply) {
                if (!CheckAmountOfPaidResources(action.RivalsGameActionState)) {
                    return false;
                }

                foreach (RivalsCardData region in action.RivalsGameActionState.EogGudrunGoldPayRegions
                    .ChosenGoldRegions) {
                    if (!action.RivalsGameActionState.EogGudrunGoldPayRegions.PossibleGoldRegions.Contains(
                            region)) {
                        return false;
                    }
                }
            }

            return true;
        }

        public static void SetupGudrunGainAction(CommonGameState gameState, CommonGameActionState action,
            int playerId)
        {
            // Carries the hand index of the card being played, so ApplyGudrunGain discards that
            // card.
            action.RivalsGameActionState.HandCardIndex = gameState.RivalsGameState.IntermediateState.BuildCardHandIndex;
            action.RivalsGameActionState.EogGudrunGoldGainRegions = EOGGudrunGoldGainRegions.CreateEmpty();
            action.RivalsGameActionState.EogGudrunGoldGainRegions.PossibleGoldRegions =
                GetPossibleRegionsToGain(gameState, playerId);
            action.RivalsGameActionState.EogGudrunGoldGainRegions.ChosenGoldRegions = new List<RivalsCardData>();
            RivalsGameActionState rivalsGameActionState = action.RivalsGameActionState;
            // The amount is computed after PossibleGoldRegions is set, because
            // GetObtainableAmountOfGold sums the free room over that list.
            int obtainableAmountOfGold = GetObtainableAmountOfGold(playerId, rivalsGameActionState, gameState);
            action.RivalsGameActionState.EogGudrunGoldGainRegions.GainAmount = obtainableAmountOfGold;
        }

        public static void SetupGudrunPayAction(CommonGameState gameState, CommonGameActionState action,
            int playerID)
        {
            int? rivalsGudrunGoldAmount = gameState.RivalsGameState.IntermediateState.RivalsGudrunGoldAmount;
            // Falls back to 1 when no gain amount has been stored; otherwise it uses the count
            // recorded by ApplyGudrunGain, so 2 gold gained means 2 regions to choose.
            int amount = rivalsGudrunGoldAmount != null ? rivalsGudrunGoldAmount.GetValueOrDefault() : 1;
            action.RivalsGameActionState.EogGudrunGoldPayRegions = EOGGudrunGoldPayRegions.CreateEmpty();
            action.RivalsGameActionState.EogGudrunGoldPayRegions.GainAmount = amount;
            action.RivalsGameActionState.EogGudrunGoldPayRegions.PossibleGoldRegions = new List<RivalsCardData>();
            action.RivalsGameActionState.EogGudrunGoldPayRegions.ChosenGoldRegions = new List<RivalsCardData>();
            // playerID here is the payer; passing the other id makes GetPossibleRegionsToPay look
            // at the opponent of that id, which is the payer's own principality.
            int opponentPlayerId = playerID == 0 ? 1 : 0;
            List<RivalsCardData> possibleRegionsToPay = GetPossibleRegionsToPay(gameState, opponentPlayerId);
            foreach (RivalsCardData region in possibleRegionsToPay) {
                action.RivalsGameActionState.EogGudrunGoldPayRegions.PossibleGoldRegions.Add(region);
            }
        }

        /// <summary>
        /// Collects the player's own gold regions that still have room, i.e. those holding under 3;
        /// a full region is skipped because it cannot take one more gold.
        /// </summary>
        private static List<RivalsCardData> GetPossibleRegionsToGain(CommonGameState gameState, int playerID)
        {
            RivalsPrincipalityState principality = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            List<RivalsCardData> possibleRegions = new List<RivalsCardData>();
            List<RivalsCardData> regionCards =
                RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            foreach (RivalsCardData cardData in regionCards) {
                if (cardData.GetResourceType() != RivalsCardAttribute.Gold) {
                    continue;
                }

                if (cardData.GetCardState(principality).GetTotalAttributeAmountFromRotation() >= 3) {
                    continue;
                }

                possibleRegions.Add(cardData);
            }

            return possibleRegions;
        }

        /// <summary>
        /// Returns the gold regions from the principality opposite playerID that hold at least one
        /// gold, i.e. the regions that can be lowered by one.
        /// </summary>
        private static List<RivalsCardData> GetPossibleRegionsToPay(CommonGameState gameState, int playerID)
        {
            RivalsPrincipalityState principality = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            List<RivalsCardData> possibleRegions = new List<RivalsCardData>();
            RivalsPrincipalityState opponentPrincipality =
                gameState.RivalsGameState.GetPrincipalityStateForOtherPlayer(playerID);
            List<RivalsCardData> regionCards =
                RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(opponentPrincipality);
            foreach (RivalsCardData cardData in regionCards) {
                if (cardData.GetResourceType() != RivalsCardAttribute.Gold) {
                    continue;
                }

                if (cardData.GetCardState(opponentPrincipality).GetTotalAttributeAmountFromRotation() == 0) {
                    continue;
                }

                possibleRegions.Add(cardData);
            }

            return possibleRegions;
        }

        /// <summary>
        /// Takes the least of three limits: 2 per pirate ship, the free room left in the possible
        /// gain regions, and the gold in the opposing gold regions. Example: 2 ships give 4; gain
        /// regions at 1 and 2 leave 2 + 1 = 3 room; opposing regions at 2 and 0 give 2, since the
        /// empty one is filtered out. The result is min(min(4, 3), 2) = 2.
        /// </summary>
        public static int GetObtainableAmountOfGold(int playerID, RivalsGameActionState action,
            CommonGameState commonGameState)
        {
            int resultAmount = goldPerShip;
            int maxSources = goldPerShip;
            int possibleTargets = 0;
            int possibleSources = 0;
            RivalsPrincipalityState principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            RivalsPrincipalityState opponentPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForOtherPlayer(playerID);

            maxSources *= RivalsPrincipalityManager.cards.GetCardsOfType(principality, RivalsCardIds.EOG_PirateShip).Count;
            
            foreach (RivalsCardData cardData in action.EogGudrunGoldGainRegions.PossibleGoldRegions) {
                // A region holds at most 3, so its free room is 3 minus its current amount.
                possibleTargets += 3 - cardData.GetCardState(principality).GetTotalAttributeAmountFromRotation();
            }

            possibleTargets = Mathf.Min(maxSources, possibleTargets);
            // Passing the gaining player's id returns the opposing player's gold regions, which
            // matches the opponentPrincipality used in the sum.
            List<RivalsCardData> opponentRegions = GetPossibleRegionsToPay(commonGameState, playerID);
            foreach (RivalsCardData cardData in opponentRegions) {
                possibleSources += cardData.GetCardState(opponentPrincipality).GetTotalAttributeAmountFromRotation();
            }
            
            resultAmount = Mathf.Min(possibleTargets, possibleSources);

            return resultAmount;
        }

        /// <summary>
        /// Raises each chosen region by one, so the chosen count equals the gold gained. GainAmount
        /// is stored for SetupGudrunPayAction before the card is marked as played and discarded.
        /// </summary>
        public static void ApplyGudrunGain(CommonGameState commonGameState, RivalsGameActionState action,
            int playerID)
        {
            RivalsPrincipalityState principality =
                commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            foreach (RivalsCardData region in action.EogGudrunGoldGainRegions.ChosenGoldRegions) {
                RivalsGameCardState stateFromPlayer = region.GetCardState(principality);
                stateFromPlayer.IncreaseRotation(1, principality);
            }
            
            commonGameState.RivalsGameState.IntermediateState.RivalsGudrunGoldAmount = action.EogGudrunGoldGainRegions.GainAmount;

            BaseSharedRules.MarkPlayActionCard(commonGameState.RivalsGameState,action, playerID);
            BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(commonGameState.RivalsGameState,action, playerID);
        }

        public static void ApplyGudrunPay(CommonGameState commonGameState, RivalsGameActionState action,
            int playerID)
        {
            RivalsPrincipalityState principality =
                commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            // Each chosen region is lowered by one in the principality of playerID, which for the
            // pay action is the paying player.
            foreach (RivalsCardData region in action.EogGudrunGoldPayRegions.ChosenGoldRegions) {
                RivalsGameCardState stateFromPlayer = region.GetCardState(principality);
                stateFromPlayer.DecreaseRotation(1, principality);
            }
            // Clearing the stored amount ends the exchange; a later pay setup without a new gain
            // would fall back to 1.
            commonGameState.RivalsGameState.IntermediateState.RivalsGudrunGoldAmount = null;
        }

        /// <summary>
        /// True only when exactly GainAmount regions are chosen, one for each gold lowered. This is
        /// the same count rule as CheckAmountOfGainedResources, applied to the pay choices.
        /// </summary>
        public static bool CheckAmountOfPaidResources(RivalsGameActionState action)
        {
            int resultAmount = action.EogGudrunGoldPayRegions.GainAmount;

            if (resultAmount != action.EogGudrunGoldPayRegions.ChosenGoldRegions.Count) {
                return false;
            }

            return true;
        }

        public static bool CheckAmountOfGainedResources(RivalsGameActionState action)
        {
            int resultAmount = action.EogGudrunGoldGainRegions.GainAmount;

            if (resultAmount != action.EogGudrunGoldGainRegions.ChosenGoldRegions.Count) {
                return false;
            }

            return true;
        }
    }
}
