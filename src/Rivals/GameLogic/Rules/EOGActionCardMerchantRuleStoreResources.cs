/*
 * Handles the step where the paid unit is placed: regions in the principality of playerId whose
 * type appears in ListPayResources are offered, one is chosen and raised by one unit. IsValid,
 * like the gain step, expects the submitter to be the player who is not active. AddChosenRegion
 * and IsActionCompleted both hold picks to the Setup list. ReleaseIntermediateState clears both
 * merchant lists while keeping the state object.
 */
using System.Collections.Generic;
using System.Linq;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public static class EOGActionCardMerchantRuleStoreResources
    {
        public static void Setup(RivalsGameState rivalsGameState, RivalsGameActionState action, int playerId)
        {
            action.EogMerchantPayRegions = EOGMerchantPayRegions.CreateEmpty();
            action.EogMerchantPayRegions.PossibleRegions = new List<RivalsCardData>();
            action.EogMerchantPayRegions.ChosenRegions = new List<RivalsCardData>();

            RivalsPrincipalityState principality = rivalsGameState.GetPrincipalityStateForPlayer(playerId);

            List<RivalsCardData> regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);

            // Set by the pay step's Apply. Only its keys are used here; the counts are ignored.
            Dictionary<RivalsCardAttribute, int> listPayResources = rivalsGameState.IntermediateState.ActionCardMerchantState.ListPayResources;
            RivalsCardAttribute[] arrayResources = new RivalsCardAttribute[listPayResources.Keys.Count];
            listPayResources.Keys.CopyTo(arrayResources, 0);

            foreach (RivalsCardData region in regions)
            {
                RivalsCardAttribute resourceType = region.GetResourceType();
                // Previous action must list which resources can be stored
                if(System.Array.IndexOf(arrayResources, resourceType) >= 0)
                {
                    action.EogMerchantPayRegions.PossibleRegions.Add(region);
                }
            }
        }

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;

            // For ids 0 and 1 this swaps to the other player, so the submitter must not be the
            // active player.
            int playerId = action.PlayerId.Value == 1 ? 0 : 1; // active player (input param) is inverted

            if (playerId != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState))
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

            List<RivalsCardData> listChosenRegions = actionState.EogMerchantPayRegions.ChosenRegions;
            foreach(RivalsCardData data in listChosenRegions)
            {
                RivalsGameCardState cardState = data.GetCardState(principality);
                // Adds NumPayResources, 1, per pick; completion allows exactly one pick.
                cardState.IncreaseRotation(EOGActionCardMerchantRule.NumPayResources, principality);
            }
        }

        public static void AddChosenRegion(RivalsGameActionState action, RivalsCardData data)
        {
            // Only use chosen regions from the possible list in a prior action
            if(action.EogMerchantPayRegions.PossibleRegions.Contains(data))
            {
                action.EogMerchantPayRegions.ChosenRegions.Add(data);
            }
        }

        public static bool IsActionCompleted(RivalsGameActionState action)
        {
            // Rechecks membership, so a pick list filled without AddChosenRegion is still
            // rejected.
            for(int i = 0; i < action.EogMerchantPayRegions.ChosenRegions.Count; ++i)
            {
                if(!action.EogMerchantPayRegions.PossibleRegions.Contains(action.EogMerchantPayRegions.ChosenRegions[i]))
                {
                    return false;
                }
            }

            return action.EogMerchantPayRegions.ChosenRegions.Count == 1;
        }

        public static void ReleaseIntermediateState(RivalsGameState rivalsGameState)
        {
            // Sets both lists to null but keeps the state object, so a later step must create new
            // lists before it uses them.
            rivalsGameState.IntermediateState.ActionCardMerchantState.ListGainResources = null;
            rivalsGameState.IntermediateState.ActionCardMerchantState.ListPayResources = null;
        }

    }

}
