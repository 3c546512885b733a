/*
 * Lets the Benjamin action card add one resource to each of the player's non-full regions whose
 * dice value matches the current production roll. Gold regions are listed only when the player has
 * no manual gold distribution; otherwise each such gold region is counted per player for later
 * manual distribution. Setup builds the list and the counts, IsValid requires at least one of
 * them, and Apply raises the listed regions, stores the counts in IntermediateState and discards
 * the card.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules {
    public static class EOPActionCardBenjaminRule {
        public const int benjaminProductionBonus = 1;
        public static void Setup(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
            action.RivalsGameActionState.EopBenjaminRegions = EOPBenjaminRegions.CreateEmpty();
            // One counter per player, indexed by player id 0 or 1, filled in by
            // GetBenjaminTargetRegions.
            List<int> goldAmountsToDistributeLater = new List<int>() {0, 0};
            action.RivalsGameActionState.EopBenjaminRegions.Regions = GetBenjaminTargetRegions(commonGameState, playerID, goldAmountsToDistributeLater);
            action.RivalsGameActionState.EopBenjaminRegions.GoldToDistributeLaterOnByPlayer = goldAmountsToDistributeLater;
            // Setup leaves no hand card selected; the pre-apply check in IsValid compares this
            // index against the Benjamin card.
            action.RivalsGameActionState.HandCardIndex = -1;
        }

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState,
            bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
            if (action.PlayerId.Value != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState))
                return false;
            if (!BenjaminCardPlayable(commonGameState, action.PlayerId.Value))
                return false;

            // A play needs something to produce: an empty region list is accepted only if gold is
            // waiting for manual distribution.
            if (action.RivalsGameActionState.EopBenjaminRegions.Regions.Count <= 0 &&
                action.RivalsGameActionState.EopBenjaminRegions.GoldToDistributeLaterOnByPlayer[action.PlayerId.Value] <= 0) {
                return false;
            }
            
            if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(
                    rivalsGameState, action.RivalsGameActionState,
                    action.PlayerId.Value, RivalsCardIds.EOP_Benjamin))
                return false;
            return true;
        }

        public static void Apply(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
            RivalsPrincipalityState principality =
                commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            foreach (RivalsCardData region in action.EopBenjaminRegions.Regions) {
                RivalsGameCardState stateFromPlayer = region.GetCardState(principality);
                stateFromPlayer.IncreaseRotation(1, principality);
            }
            // Hands the counted gold over for manual distribution after the listed regions have
            // been raised.
            commonGameState.RivalsGameState.IntermediateState.GoldToDistributeManuallyByPlayer = action.EopBenjaminRegions.GoldToDistributeLaterOnByPlayer;

            
            BaseSharedRules.MarkPlayActionCard(commonGameState.RivalsGameState,action, playerID);
            BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(commonGameState.RivalsGameState,action, playerID);
        }

        /// <summary>
        /// Example with a roll of 5: a region with value 5 holding 3 is skipped as full. A gold
        /// region with value 5 holding 1 is counted in goldToDistributeLaterOnByPlayer when manual
        /// distribution is on, and listed otherwise. A non-gold region with value 5 holding 2 is
        /// listed. The counter list may be null when only the region list is needed.
        /// </summary>
        public static List<RivalsCardData> GetBenjaminTargetRegions(CommonGameState commonGameState, int playerID, List<int> goldToDistributeLaterOnByPlayer = null)
        {
            List<RivalsCardData> resultRegions = new List<RivalsCardData>();
            int dieValue = commonGameState.RivalsGameState.MatchState.DieProduction.Value;
            RivalsPrincipalityState principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            bool canDistributeGoldManually = RivalsPrincipalityManager.regions.DoManualGoldDistribution(principality);
            List<RivalsCardData> regionCards =
                RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            foreach (RivalsCardData cardData in regionCards) {
                if (cardData.GetCardDefinition().DiceProductionValue != dieValue) {
                    continue;
                }

                RivalsGameCardState gameCardState = cardData.GetCardState(principality);
                if (gameCardState.GetTotalAttributeAmountFromRotation() >= 3) {
                    continue;
                }

                if (cardData.GetResourceType() == RivalsCardAttribute.Gold && canDistributeGoldManually) {
                    if (goldToDistributeLaterOnByPlayer != null) {
                        goldToDistributeLaterOnByPlayer[playerID]++;
                    }
                    continue;
                }

                resultRegions.Add(cardData);
            }

            return resultRegions;
        }

        public static bool BenjaminCardPlayable(CommonGameState commonGameState, int playerID) {
            if (commonGameState
                .ContextState.CurrentContextId.RivalsContextId.Value !=
                RivalsGameActionContextId.Base_ActionPhase) {
                return false;
            }

            if (!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID,
                    RivalsCardIds.EOP_Benjamin)) {
                return false;
            }

            // A scratch counter list lets the playability check see manually distributed gold,
            // which the returned list leaves out.
            List<int> goldAmountsToDistributeLater = new List<int>() {0, 0};
            if (GetBenjaminTargetRegions(commonGameState, playerID, goldAmountsToDistributeLater).Count <= 0 &&
                goldAmountsToDistributeLater[playerID] <= 0) {
                return false;
            }

            return true;
        }
    }
}
