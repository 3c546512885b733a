/*
 * Runs the first half of the merchant gain: it builds the list of own regions the active player
 * may add a unit to, checks the picks, and raises each picked region by one unit. Setup resets
 * EogMerchantGainRegions, and AddChosenRegion appends picks until IsActionCompleted sees the
 * expected count. Apply records how many units of each type were gained in
 * IntermediateState.ActionCardMerchantState.ListGainResources, which the gain-resources step reads
 * to build its own choices. Apply replaces the whole merchant state object, so anything an earlier
 * step stored there is dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public static class EOGActionCardMerchantRuleDefineResources
    {
        public static void Setup(RivalsGameState rivalsGameState, RivalsGameActionState action, int playerId)
        {
            action.EogMerchantGainRegions = EOGMerchantGainRegions.CreateEmpty();
            action.EogMerchantGainRegions.PossibleRegions = new List<RivalsCardData>();
            action.EogMerchantGainRegions.ChosenRegion = new List<RivalsCardData>();

            RivalsPrincipalityState principality = rivalsGameState.GetPrincipalityStateForPlayer(playerId);
            RivalsPrincipalityState opponentPrincipality = rivalsGameState.GetPrincipalityStateForOtherPlayer(playerId);

            List<RivalsCardData> regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            foreach (RivalsCardData region in regions)
            {
                // A region is offered only if its type is tradeable, it has room, and the opponent
                // holds more units of that type than regions of that type already offered. E.g.
                // the opponent has 1 grain and the player has two grain regions with room: the
                // first is added (1 > 0), the second is not (1 > 1 fails). So each type offers at
                // most as many regions as the opponent has units.
                if (
                    System.Array.IndexOf(EOGActionCardMerchantRule.ListValidResources, region.GetResourceType()) >= 0
                    && IsResourceExchangeable(region, region.GetCardState(principality), opponentPrincipality)
                    && RivalsPrincipalityManager.regions.GetAttributeAmount(opponentPrincipality, region.GetResourceType()) > action.EogMerchantGainRegions.PossibleRegions.Count(r => r.GetResourceType().Equals(region.GetResourceType()))
                )
                {
                    action.EogMerchantGainRegions.PossibleRegions.Add(region);
                }
            }
        }

        /// <summary>
        /// Shorthand that runs the full check, including completion.
        /// </summary>
        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState)
        {
            return IsValid(action, commonGameState, true);
        }

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;

            // Only the active player may submit the pick. Nothing here rechecks context or the
            // hand card.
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
            }

            return true;
        }

        public static void Apply(RivalsGameState gameState, RivalsGameActionState actionState, int playerId)
        {
            RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(playerId);

            // Starts a fresh merchant state, so lists written by an earlier step are not kept.
            EOGActionCardMerchantState state = EOGActionCardMerchantState.CreateEmpty();
            state.ListGainResources = new Dictionary<RivalsCardAttribute, int>();

            List<RivalsCardData> listChosenRegions = actionState.EogMerchantGainRegions.ChosenRegion;
            for (int i = 0; i < listChosenRegions.Count; ++i)
            {
                RivalsGameCardState cardState = listChosenRegions[i].GetCardState(principality);
                // Each pick adds exactly NumGainResourcesMin, 1, to that region, so picking the
                // same region twice raises it twice.
                cardState.IncreaseRotation(EOGActionCardMerchantRule.NumGainResourcesMin, principality);

                RivalsCardAttribute resourceType = listChosenRegions[i].GetResourceType();
                // Tallies gains per type; e.g. picks grain, grain, ore give {grain: 2, ore: 1}.
                if (state.ListGainResources.ContainsKey(resourceType))
                {
                    ++state.ListGainResources[resourceType];
                }
                else
                {
                    state.ListGainResources.Add(resourceType, 1);
                }
            }

            gameState.IntermediateState.ActionCardMerchantState = state;
       }

        public static void AddChosenRegion(RivalsGameActionState action, RivalsCardData data)
        {
            // Appends without checking PossibleRegions; IsActionCompleted compares only counts.
            action.EogMerchantGainRegions.ChosenRegion.Add(data);
        }

        public static bool IsResourceExchangeable(RivalsCardData region, RivalsGameCardState cardState, RivalsPrincipalityState opponentPrincipality)
        {
            // All cards can only increase to 3 resources max
            int MaxResource = 3;

            // Room left under the 3-unit cap. E.g. a region at 2 has 1 left and still qualifies; a
            // region at 3 has 0 and does not.
            int principalityResourceLeft = MaxResource - cardState.GetTotalAttributeAmountFromRotation();
            if (
                principalityResourceLeft < EOGActionCardMerchantRule.NumGainResourcesMin
            )
            {
                return false;
            }

            // Summed over the opponent's regions of this type; a total of 0 rejects the region.
            int opponentPrincipalityResourceAvailable = RivalsPrincipalityManager.regions.GetAttributeAmount(opponentPrincipality, region.GetResourceType());
            if (opponentPrincipalityResourceAvailable < EOGActionCardMerchantRule.NumGainResourcesMin)
            {
                return false;
            }

            return true;
        }

        public static bool IsActionCompleted(RivalsGameActionState action)
        {
            // Action is completed once enough resources are selected. This amount is determined
            // by the minimum of the maximum and if the minimum is part of valid options.
            // E.g. you are not able to select more resources than are available in principality.

            int minPossibleResources = System.Math.Min(EOGActionCardMerchantRule.NumGainResourcesMax, action.EogMerchantGainRegions.PossibleRegions.Count);
            // The expected count is min(2, possible regions). E.g. 1 possible region requires
            // exactly 1 pick and 4 possible regions require exactly 2. With none possible, an
            // empty pick list completes.
            return action.EogMerchantGainRegions.ChosenRegion.Count == minPossibleResources;
        }

    }
}
