/*
 * Lets a player place gold that is waiting to be distributed by hand onto their gold regions.
 * Setup reads this player's pending amount from IntermediateState.GoldToDistributeManuallyByPlayer
 * and caps it by what the player can still obtain. It offers gold regions with room that are
 * declared for the current roll or declared 0. IsValid requires a positive target and, before
 * apply, exactly that many chosen regions. Apply adds one gold per chosen region and then sets the
 * pending list to null.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.GameLogic.Rules
{
    public static class EOG_GoldCacheDistributeGoldRule
    {

        public const RivalsCardAttribute resourceType = RivalsCardAttribute.Gold;

        public static void SetupGoldCacheDistribution(CommonGameState commonGameState, CommonGameActionState action, int playerID)
        {

            // Container and both lists are rebuilt on each setup, discarding any earlier choices.
            action.RivalsGameActionState.EogGoldCacheDistributeGold = EOGGoldCacheDistributeGold.CreateEmpty();
            action.RivalsGameActionState.EogGoldCacheDistributeGold.PossibleRegions = new List<RivalsCardData>();
            action.RivalsGameActionState.EogGoldCacheDistributeGold.ChosenRegions = new List<RivalsCardData>();

            int diceProduction = commonGameState.RivalsGameState.MatchState.DieProduction.Value;
            RivalsPrincipalityState playerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

            List<RivalsCardData> allRegionCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(playerState);
            foreach (RivalsCardData regionCard in allRegionCards)
            {
                if (regionCard.GetResourceType() != RivalsCardAttribute.Gold)
                {
                    continue;
                }

                // > "[...] Kartengänge dürfen unterbrochen werden. Heißt also: Ich lege alle Regionkarten, die auf 2 deklariert sind, auf den Tisch,
                // > verteile ich das Gold auf insgesamt 3 Kartengänge.“

                int diceDeclarationValue = regionCard.GetCardDefinition().DiceProductionValue;

                if (diceDeclarationValue != diceProduction && diceDeclarationValue != 0){
                    continue;
                }

                // Regions already holding 3 resources are full and not offered.
                RivalsGameCardState regionCardState = regionCard.GetCardState(playerState);
                if (regionCardState.GetTotalAttributeAmountFromRotation() >= 3)
                {
                    continue;
                }

                action.RivalsGameActionState.EogGoldCacheDistributeGold.PossibleRegions.Add(regionCard);
            }


            // The pending list is indexed by player ID; a null or too-short list leaves the amount
            // at 0, which IsValid then rejects.
            int skillAddValue = 0;
            List<int> gold = commonGameState.RivalsGameState.IntermediateState.GoldToDistributeManuallyByPlayer;
            if (gold != null && gold.Count > playerID)
            {
                skillAddValue += gold[playerID];
            }

            int maximumPossibleAmountForGold = BaseResourceDistributionRule.GetMaximumPossibleAmountForResourceTypeGetMaxObtainable(RivalsCardAttribute.Gold, commonGameState, playerID);
            // Example: list [2, 0] for player 0 with room for 1 more gold gives TargetAmount 1.
            action.RivalsGameActionState.EogGoldCacheDistributeGold.TargetAmount = Mathf.Min(maximumPossibleAmountForGold, skillAddValue);
        }

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {

            if (action.RivalsGameActionState.EogGoldCacheDistributeGold.TargetAmount <= 0)
            {
                return false;
            }

            // Exact count required: with TargetAmount 2, choosing 1 or 3 regions fails.
            if (validationBeforeApply && (action.RivalsGameActionState.EogGoldCacheDistributeGold.ChosenRegions.Count != action.RivalsGameActionState.EogGoldCacheDistributeGold.TargetAmount))
            {
                return false;
            }

            return true;
        }

        public static void Apply(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
        {
            RivalsPrincipalityState playerState = commonGameState.RivalsGameState.BoardState.Principalities[playerID];

            foreach (RivalsCardData cardData in action.EogGoldCacheDistributeGold.ChosenRegions)
            {
                RivalsGameCardState cardState = cardData.GetCardState(playerState);
                cardState.IncreaseRotation(1, playerState);

            }

            // Sets the whole list to null, not just this player's entry, so a later setup for
            // either player finds no pending gold and gets TargetAmount 0.
            commonGameState.RivalsGameState.IntermediateState.GoldToDistributeManuallyByPlayer = null;

        }

    }
}
