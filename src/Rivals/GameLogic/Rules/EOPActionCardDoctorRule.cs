/*
 * Handles the Doctor action card, which adds one resource to each non-full horizontal neighbour of
 * a chosen bath house. IsValidDoctorEnter and DoctorPlayable gate the card on the action phase,
 * the card in hand, and a bath house whose neighbours can gain at least one resource.
 * SetupDoctorAction lists those bath houses and SetSelectedBathHouse records the choice.
 * IsValidDoctorPlay requires that choice before apply, and ApplyDoctorPlay raises the neighbours,
 * records which ones changed, then marks and discards the card.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

// ReSharper disable once CheckNamespace
namespace Rivals.GameLogic.Rules {
    public static class EOPActionCardDoctorRule {
        public static bool IsValidDoctorEnter(CommonGameActionState action, CommonGameState commonGameState,
            bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
            if (action.PlayerId.Value != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState)) {
                return false;
            }

            if (!DoctorPlayable(commonGameState, action.PlayerId.Value)) {
                return false;
            }

            if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(
                    rivalsGameState, action.RivalsGameActionState,
                    action.PlayerId.Value, RivalsCardIds.EOP_Doctor)) {
                return false;
            }

            return true;
        }

        public static bool DoctorPlayable(CommonGameState commonGameState, int playerID) {
            if (commonGameState
                .ContextState.CurrentContextId.RivalsContextId.Value !=
                RivalsGameActionContextId.Base_ActionPhase) {
                return false;
            }

            if (!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID,
                    RivalsCardIds.EOP_Doctor)) {
                return false;
            }

            // The card is refused when no bath house has a neighbour that can gain anything, since
            // the play would change nothing.
            if (GetValidBathHouses(commonGameState, playerID).Count <= 0) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A bath house qualifies only if BaseResourceDistributionRule reports a possible gain of
        /// at least 1 for its neighbours at its grid position.
        /// </summary>
        private static List<RivalsCardData> GetValidBathHouses(CommonGameState commonGameState, int playerID) {
            List<RivalsCardData> possibleRegions = new List<RivalsCardData>();
            RivalsPrincipalityState principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            List<RivalsCardData> bathhouses = RivalsPrincipalityManager.cards.GetCardsOfType(principality, RivalsCardIds.EOP_BathHouse);
            foreach (RivalsCardData cardData in bathhouses) {
                if (BaseResourceDistributionRule.GetMaximimPossibleResourceGainForNeighbors(commonGameState, playerID, cardData.GridPosition) < 1) {
                    continue;
                }
                possibleRegions.Add(cardData);
            }

            return possibleRegions;
        }

        public static void SetupDoctorAction(CommonGameState commonGameState, CommonGameActionState action,
            int playerID)
        {
            action.RivalsGameActionState.EopDoctorBathHouseRegion = EOPDoctorBathHouseRegion.CreateEmpty();
            // The possible bath houses are computed with the same filter as DoctorPlayable, so the
            // setup list is not empty whenever the card was playable.
            action.RivalsGameActionState.EopDoctorBathHouseRegion.PossibleBathHouses =
                GetValidBathHouses(commonGameState, playerID);
        }

        public static bool IsValidDoctorPlay(CommonGameActionState action, CommonGameState commonGameState,
            bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
            if(action.PlayerId.Value != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState))
                return false;

            if (validationBeforeApply) {
                // Before apply, a bath house must have been chosen, because ApplyDoctorPlay reads
                // its grid position.
                if (action.RivalsGameActionState.EopDoctorBathHouseRegion.ChosenBathHouse == null)
                    return false;
                if (!BaseBuildHandCardRule.IsActionHandCardIndexMatching(
                        rivalsGameState, action.RivalsGameActionState,
                        action.PlayerId.Value, RivalsCardIds.EOP_Doctor))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts only a bath house card, and only the first choice; a second call returns false
        /// and keeps the earlier pick.
        /// </summary>
        public static bool SetSelectedBathHouse(RivalsGameActionState action, RivalsGameCardState card) {
            if (card.CardData.GetCardDefinition().Id != RivalsCardIds.EOP_BathHouse) {
                return false;
            }
            if (action.EopDoctorBathHouseRegion.ChosenBathHouse != null) {
                return false;
            }
            action.EopDoctorBathHouseRegion.ChosenBathHouse = card.CardData;
            return true;
        }

        public static void ApplyDoctorPlay(CommonGameState commonGameState, RivalsGameActionState action,
            int playerID)
        {
            RivalsPrincipalityState principality =
                commonGameState.RivalsGameState.BoardState.Principalities[playerID];
            // Only the horizontal neighbours of the chosen bath house are considered.
            HashSet<RivalsCardData> neighbors = RivalsPrincipalityManager.cards.GetHorizontalNeighborFieldData(principality, action.EopDoctorBathHouseRegion.ChosenBathHouse.GridPosition);
            // The list is rebuilt on each apply, so it holds just the neighbours raised this time.
            action.EopDoctorBathHouseRegion.ChosenBathHouseNeighbors = new List<RivalsCardData>();
            foreach (RivalsCardData neighbor in neighbors) {
                RivalsGameCardState card = neighbor.GetCardState(principality);
                // Neighbours with no card state, or already holding 3, are skipped, so only
                // regions below 3 are raised and recorded.
                if (card == null || card.GetTotalAttributeAmountFromRotation() >= 3) {
                    continue;
                }

                card.IncreaseRotation(1, principality);
                action.EopDoctorBathHouseRegion.ChosenBathHouseNeighbors.Add(neighbor);
            }

            // Marking and discarding happen after the neighbours are raised, using the hand card
            // index that IsValidDoctorPlay matched against the Doctor card.
            BaseSharedRules.MarkPlayActionCard(commonGameState.RivalsGameState,action, playerID);
            BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(commonGameState.RivalsGameState,action, playerID);
        }
    }
}
