/*
 * Handles the step where the active player gives up one unit from an own region of a tradeable
 * type. Setup lists every own region of such a type that holds at least one unit, AddChosenRegion
 * appends picks, and IsValid requires exactly one pick that is still exchangeable. Apply lowers
 * that region by one. It then replaces the merchant intermediate state with a new one whose
 * ListPayResources holds only that type with count 1, which the store step reads to decide where
 * the unit may go.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public static class EOGActionCardMerchantRulePayResources
    {
        public static void Setup(RivalsGameState rivalsGameState, RivalsGameActionState action, int playerId)
        {
            action.EogMerchantPayRegions = EOGMerchantPayRegions.CreateEmpty();
            action.EogMerchantPayRegions.PossibleRegions = new List<RivalsCardData>();
            action.EogMerchantPayRegions.ChosenRegions = new List<RivalsCardData>();

            RivalsPrincipalityState principality = rivalsGameState.GetPrincipalityStateForPlayer(playerId);

            List<RivalsCardData> regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            foreach (RivalsCardData region in regions)
            {
                // Offers regions with a tradeable type and at least one unit.
                if (IsResourceExchangeable(region, region.GetCardState(principality)))
                {
                    action.EogMerchantPayRegions.PossibleRegions.Add(region);
                }
            }
        }

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;

            if (action.PlayerId.Value != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState))
            {
                return false;
            }

            if (validationBeforeApply)
            {
                if (!IsActionCompleted(action.RivalsGameActionState))
                {
                    return false;
                }

                // Reached only after IsActionCompleted confirmed exactly one pick, so index 0
                // exists. The pick is rechecked against the current card state, since
                // AddChosenRegion does not hold picks to the Setup list.
                RivalsCardData chosenRegion = action.RivalsGameActionState.EogMerchantPayRegions.ChosenRegions[0];
                RivalsPrincipalityState principality = rivalsGameState.GetPrincipalityStateForPlayer(action.PlayerId.Value);
                if (chosenRegion == null || !IsResourceExchangeable(chosenRegion, chosenRegion.GetCardState(principality)))
                {
                    return false;
                }
            }

            return true;
        }

        public static void Apply(RivalsGameState gameState, RivalsGameActionState actionState, int playerId)
        {
            RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(playerId);

            // Only one resource payed per action
            RivalsCardData chosenRegion = actionState.EogMerchantPayRegions.ChosenRegions[0];
            RivalsGameCardState cardState = chosenRegion.GetCardState(principality);
            // Removes NumPayResources, 1, from the single chosen region.
            cardState.DecreaseRotation(EOGActionCardMerchantRule.NumPayResources, principality);

            // Store the resource in the ActionCardState for use in next action.
            gameState.IntermediateState.ActionCardMerchantState = EOGActionCardMerchantState.CreateEmpty();
            gameState.IntermediateState.ActionCardMerchantState.ListPayResources = new Dictionary<RivalsCardAttribute, int>();
            gameState.IntermediateState.ActionCardMerchantState.ListPayResources.Add(chosenRegion.GetResourceType(), 1);
        }

        public static void AddChosenRegion(RivalsGameActionState action, RivalsCardData data)
        {
            action.EogMerchantPayRegions.ChosenRegions.Add(data);
        }

        public static bool IsActionCompleted(RivalsGameActionState action)
        {
            // Exactly one pick; zero or two picks both leave the action incomplete.
            return action.EogMerchantPayRegions.ChosenRegions.Count == 1;
        }

        public static bool IsResourceExchangeable(RivalsCardData region, RivalsGameCardState cardState)
        {
            if (System.Array.IndexOf(EOGActionCardMerchantRule.ListValidResources, region.GetResourceType()) < 0)
            {
                return false;
            }

            // A region with no units has nothing to pay.
            if (cardState.GetTotalAttributeAmountFromRotation() <= 0)
            {
                return false;
            }

            return true;
        }

    }

}
