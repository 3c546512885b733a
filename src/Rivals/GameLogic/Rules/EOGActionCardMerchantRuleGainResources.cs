/*
 * Handles the step where units of the types recorded in ListGainResources are taken from regions
 * in the principality of playerId. Setup lists each region once per unit it can give, capped by
 * how many units of its type were gained. Apply then lowers each chosen region by one unit.
 * IsValid expects the action to come from the player who is not active. Setup resets the
 * gain-regions lists on the action, so they no longer hold the define step's picks.
 */
using System.Collections.Generic;
using System.Linq;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public static class EOGActionCardMerchantRuleGainResources
    {
        public static void Setup(RivalsGameState rivalsGameState, RivalsGameActionState action, int playerId)
        {
            action.EogMerchantGainRegions = EOGMerchantGainRegions.CreateEmpty();
            action.EogMerchantGainRegions.PossibleRegions = new List<RivalsCardData>();
            action.EogMerchantGainRegions.ChosenRegion = new List<RivalsCardData>();

            RivalsPrincipalityState principality = rivalsGameState.GetPrincipalityStateForPlayer(playerId);

            List<RivalsCardData> regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            Dictionary<RivalsCardAttribute, int> listGainResources = rivalsGameState.IntermediateState.ActionCardMerchantState.ListGainResources;
            // A copy, so decrementing it as regions are used leaves the recorded gains in the
            // merchant state untouched.
            Dictionary<RivalsCardAttribute, int> remainingGainResources = new Dictionary<RivalsCardAttribute, int>(listGainResources);
            RivalsCardAttribute[] arrayResources = new RivalsCardAttribute[listGainResources.Keys.Count];
            // The key array is used only as the set of types to look for.
            listGainResources.Keys.CopyTo(arrayResources, 0);
            foreach (RivalsCardData region in regions)
            {
                RivalsCardAttribute resourceType = region.GetResourceType();
                // Previous action must list which resources can be stored
                if(System.Array.IndexOf(arrayResources, resourceType) >= 0)
                {
                    // Takes what this region holds, up to what is still owed for its type. E.g.
                    // with gains {grain: 2}, region A holding 1 and region B holding 3: A is
                    // listed once, leaving 1, then B once (min(3, 1)), leaving 0. A later grain
                    // region gets min(x, 0) = 0 entries.
                    int amount = System.Math.Min
                                    (
                                        region.GetCardState(principality).GetTotalAttributeAmountFromRotation(),
                                        remainingGainResources[resourceType]
                                    );
                    remainingGainResources[resourceType] -= amount;
                    // A region appears once per unit it can give, so PossibleRegions.Count is the
                    // total number of units available.
                    for(int i = 0; i < amount; ++i)
                    {
                        action.EogMerchantGainRegions.PossibleRegions.Add(region);
                    }
                }
            }
        }

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;

            // For ids 0 and 1 this swaps to the other player, so the check passes only when the
            // submitter is not the active player. Any id other than 1 maps to 1.
            int playerId = action.PlayerId.Value == 1 ? 0 : 1; // active player (input param) is inverted

            if (playerId != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState))
            {
                return false;
            }

            if (validationBeforeApply)
            {
                if (!IsActionCompleted(action.RivalsGameActionState, validationBeforeApply))
                {
                    return false;
                }
            }

            return true;
        }

        public static void Apply(RivalsGameState gameState, RivalsGameActionState actionState, int playerId)
        {
            RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(playerId);

            List<RivalsCardData> listChosenRegions = actionState.EogMerchantGainRegions.ChosenRegion;
            foreach(RivalsCardData data in listChosenRegions)
            {
                RivalsGameCardState cardState = data.GetCardState(principality);
                // Lowers by one per pick, so a region listed and chosen twice is lowered twice.
                cardState.DecreaseRotation(EOGActionCardMerchantRule.NumGainResourcesMin, principality);
            }
        }

        public static void AddChosenRegion(RivalsGameActionState action, RivalsCardData data)
        {
            action.EogMerchantGainRegions.ChosenRegion.Add(data);
        }

        public static bool IsActionCompleted(RivalsGameActionState action)
        {
            return IsActionCompleted(action, true);
        }

        public static bool IsActionCompleted(RivalsGameActionState action, bool validationBeforeApply)
        {
            // Action is completed once enough resources are selected. This amount is determined
            // by the minimum of the maximum and if the minimum is part of valid options.
            // E.g. you are not able to select more resources than are available in principality.

            int expectedNumGainResources = System.Math.Min(EOGActionCardMerchantRule.NumGainResourcesMax, action.EogMerchantGainRegions.PossibleRegions.Count);
            // PossibleRegions counts units, duplicates included. E.g. 3 entries require exactly 2
            // picks and 1 entry requires 1 pick.
            return action.EogMerchantGainRegions.ChosenRegion.Count == expectedNumGainResources;
        }
    }
}
