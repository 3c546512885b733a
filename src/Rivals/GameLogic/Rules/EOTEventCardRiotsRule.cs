/*
 * Resolves the Riots event card, in which a player either pays gold from their regions or gives up
 * one unit. SetupRiots fills the action's EotRiotsPayRegions with the units that count as
 * discardable, a gold cost derived from how many there are, and the gold regions the player may
 * pay from. IsValid and CheckCorrectSelection then check the player's choice against those lists.
 * Apply either turns each chosen gold region down by one or discards the chosen unit. The
 * discardable-unit list must be set before GetGoldToPay runs, because the cost is read from it.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;
using UnityEngine;


namespace Rivals.GameLogic.Rules {

    public static class EOTEventCardRiotsRule {

        /// <summary>
        /// Cost rule: with more than unitCountUpperLimit discardable units the player owes
        /// aboveUnitLimitPayment gold, otherwise underUnitLimitPayment. For example, three units
        /// cost 2 gold and two units cost 1.
        /// </summary>
        const int underUnitLimitPayment = 1;
        const int aboveUnitLimitPayment = 2;
        const int unitCountUpperLimit = 2;

        public static void SetupRiots(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
            // The order below matters: DiscardableUnits is stored first because GetGoldToPay reads
            // it back from the action, and the resulting cost is then passed on as the target for
            // choosing gold regions.
            action.RivalsGameActionState.EotRiotsPayRegions = EOTRiots.CreateEmpty();
            action.RivalsGameActionState.EotRiotsPayRegions.DiscardableUnits = GetDiscardableUnits(commonGameState, playerID);
            var goldToPay = GetGoldToPay(commonGameState, action, playerID);
            action.RivalsGameActionState.EotRiotsPayRegions.GoldToPay = goldToPay;
            action.RivalsGameActionState.EotRiotsPayRegions.PossibleGoldPayRegions = GetPossibleGoldRegions(commonGameState, playerID, goldToPay);
        }

        private static List<RivalsCardData> GetPossibleGoldRegions(CommonGameState commonGameState, int playerID, int targetAmount) {
            var playerPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            var result = new List<RivalsCardData>();

            // If the player's total gold is below the cost, no regions are offered, which leaves
            // discarding a unit as the only option.
            if (RivalsPrincipalityManager.regions.GetAttributeAmount(playerPrincipality, RivalsCardAttribute.Gold) < targetAmount) return result;

            var regionCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(playerPrincipality);
            foreach (var region in regionCards) {
                if (region.GetResourceType() != RivalsCardAttribute.Gold) continue;
                // Gold regions with no amount from their rotation cannot pay, so they are not
                // offered.
                if (region.GetCardState(playerPrincipality).GetTotalAttributeAmountFromRotation() <= 0) continue;
                result.Add(region);
            }

            return result;
        }

        public static int GetGoldToPay(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
            var playerPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

            int goldAmount;
            var discardableUnits = action.RivalsGameActionState.EotRiotsPayRegions.DiscardableUnits;
            // The comparison is strictly greater, so exactly two discardable units still cost only
            // 1 gold.
            if (discardableUnits.Count > unitCountUpperLimit) {
                goldAmount = aboveUnitLimitPayment;
            } else {
                goldAmount = underUnitLimitPayment;
            }
            return goldAmount;
        }

        private static List<RivalsCardData> GetDiscardableUnits(CommonGameState commonGameState, int playerID) {
            var playerPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            var discardableUnits = new List<RivalsCardData>();
            var foundUnits = RivalsPrincipalityManager.cards.GetCardsOfAllUnitSubTypes(playerPrincipality);
            foreach (var unit in foundUnits) {
                var unitState = unit.GetCardState(playerPrincipality);
                // A unit with neither trade points nor strength points is not counted, so it
                // neither raises the cost nor can be chosen for discarding.
                if (unitState.GetTotalAttributesOfType(RivalsCardAttribute.TradePoint) == 0 && unitState.GetTotalAttributesOfType(RivalsCardAttribute.StrengthPoint) == 0) continue;
                discardableUnits.Add(unit);
            }
            return discardableUnits;
        }

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
            int playerID = action.PlayerId.Value;
            if (BaseSharedEventCardRule.IsActivePlayerProtectedAgainstEvent(commonGameState, playerID)) return false;
            // With no discardable units the event has nothing to demand, so the action is invalid.
            if (action.RivalsGameActionState.EotRiotsPayRegions.DiscardableUnits.Count == 0) return false;
            // The selection check runs only right before applying, so an action can pass earlier
            // validation while the player is still choosing.
            if (validationBeforeApply && !CheckCorrectSelection(action, commonGameState)) return false;
            return true;
        }

        /// <summary>
        /// Decides from the game state alone whether Riots will ask this player for anything. It
        /// returns false when they have no discardable unit or are listed in
        /// PlayerProtectedAgainstNextEventCard, and a null list counts as no protection.
        /// </summary>
        public static bool PlayerHasToPayBubbleCheck(CommonGameState commonGameState, int playerID) {
            if (GetDiscardableUnits(commonGameState, playerID).Count == 0) return false;
               if(commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard != null && commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard.Contains(playerID))
                  return false;
            return true;
        }

        private static bool CheckCorrectSelection(CommonGameActionState action, CommonGameState commonGameState) {
            // Paying the full gold cost is enough on its own. Only when the gold count is off must
            // a unit be chosen, and that unit must be one of the offered discardable units.
            if (CheckEnoughGoldPaid(action)) return true;
            if (action.RivalsGameActionState.EotRiotsPayRegions.ChosenUnit == null) return false;
            if (!action.RivalsGameActionState.EotRiotsPayRegions.DiscardableUnits.Contains(action.RivalsGameActionState.EotRiotsPayRegions.ChosenUnit)) return false;
            return true;
        }

        public static bool CheckEnoughGoldPaid(CommonGameActionState action) {
            // Only counts are compared, because each chosen region pays one gold, so a cost of 2
            // needs exactly two chosen regions.
            if (action.RivalsGameActionState.EotRiotsPayRegions.GoldToPay != action.RivalsGameActionState.EotRiotsPayRegions.ChosenGoldPayRegions.Count) return false;
            return true;
        }

        public static void Apply(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
            var playerPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            // Gold is taken only when the chosen regions exactly match the cost. Any other
            // selection, including none, falls back to discarding the chosen unit.
            if (action.RivalsGameActionState.EotRiotsPayRegions.ChosenGoldPayRegions.Count > 0 && CheckEnoughGoldPaid(action)) {
                foreach (var gold in action.RivalsGameActionState.EotRiotsPayRegions.ChosenGoldPayRegions) {
                    var state = gold.GetCardState(playerPrincipality);
                    // Each paid region loses one rotation step, which is the one gold it
                    // contributes.
                    state.DecreaseRotation(1, playerPrincipality);
                }
            } else {
                DiscardUnit(commonGameState, action, playerID);
            }
        }

        private static void DiscardUnit(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
            var unitToDiscard = action.RivalsGameActionState.EotRiotsPayRegions.ChosenUnit;
            int? dropStackIndex = action.RivalsGameActionState.EotRiotsPayRegions.DropStackIndex;
            BaseSharedCardRule.DiscardCardToDropStack(commonGameState, action.RivalsGameActionState, playerID, unitToDiscard, dropStackIndex, true);
            // AiData is rebuilt so it records only this discard: the discarded unit and its drop
            // stack index, with 0 used when no index was chosen.
            action.RivalsGameActionState.AiData = AIData.CreateEmpty();
            action.RivalsGameActionState.AiData.AffectedCardsForAI.Add(unitToDiscard);
            action.RivalsGameActionState.AiData.AffectedStackForAI.Add(dropStackIndex.GetValueOrDefault());
        }
    }
}
