/*
 * Runs the choose-and-gain step of the TradeMaster card. Setup builds the list of possible regions
 * with the same three tests as the enter rule, read from each region's card state, plus an empty
 * chosen list; AddChosenRegion then accepts only regions from that list. IsActionCompleted
 * requires the chosen count to equal the smaller of 2 and the number of possible regions. Apply
 * turns each chosen region by NumPayResources and tallies their resource types into a new state
 * stored on the intermediate state. Setup must run before the other methods, since it creates the
 * lists they read.
 */
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Rivals.GameLogic.Rules
{

    public static class EOGActionCardTradeMasterRuleGainResources
    {
        public static void Setup(RivalsGameState rivalsGameState, RivalsGameActionState action, int playerId)
        {
            // Replaces any earlier selection, so calling Setup again discards regions already
            // chosen.
            action.EogTradeMasterGainRegions = EOGTradeMasterGainRegions.CreateEmpty();
            action.EogTradeMasterGainRegions.PossibleRegions = new List<RivalsCardData>();
            action.EogTradeMasterGainRegions.ChosenRegions = new List<RivalsCardData>();

            RivalsPrincipalityState principality = rivalsGameState.GetPrincipalityStateForPlayer(playerId);
            RivalsPrincipalityState opponentPrincipality = rivalsGameState.GetPrincipalityStateForOtherPlayer(playerId);

            List<RivalsCardData> playerRegions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            foreach (RivalsCardData region in playerRegions)
            {
                if (IsResourceExchangeable(region, region.GetCardState(principality), opponentPrincipality))
                {
                    action.EogTradeMasterGainRegions.PossibleRegions.Add(region);
                }
            }
        }

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState)
        {
            // This overload always performs the completeness check.
            return IsValid(action, commonGameState, true);
        }

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
            int playerId = action.PlayerId.Value;

            // Is correct player
            if (playerId != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState))
            {
                return false;
            }

            // Check action is completed (has enough targets)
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
            // A new tally is built on every call and replaces the previous one.
            EOGActionCardTradeMasterState stateToApply = EOGActionCardTradeMasterState.CreateEmpty();
            stateToApply.ListGainResources = new Dictionary<RivalsCardAttribute, int>();

            List<RivalsCardData> listRegions = actionState.EogTradeMasterGainRegions.ChosenRegions;
            for (int i = 0; i < listRegions.Count; i++)
            {
                // A region chosen twice is rotated twice and counted twice, because each list
                // entry is handled on its own.
                RivalsGameCardState state = listRegions[i].GetCardState(principality);
                state.IncreaseRotation(EOGActionCardTradeMasterRuleEnter.NumPayResources, principality);
                RivalsCardAttribute resourceType = listRegions[i].GetResourceType();
                // For example, chosen Brick and Ore regions give {Brick: 1, Ore: 1}, while two
                // Wool regions give {Wool: 2}.
                if (stateToApply.ListGainResources.ContainsKey(resourceType))
                {
                    stateToApply.ListGainResources[resourceType]++;
                }
                else
                {
                    stateToApply.ListGainResources.Add(resourceType, 1);
                }
            }
            // Apply only records the gains here; this method takes nothing from the opponent.
            gameState.IntermediateState.ActionCardTradeMasterState = stateToApply;
        }

        public static void AddChosenRegion(RivalsGameActionState action, RivalsCardData data)
        {
            // Regions outside the possible list are silently ignored; there is no check on count
            // or duplicates.
            if (action.EogTradeMasterGainRegions.PossibleRegions.Contains(data))
            {
                action.EogTradeMasterGainRegions.ChosenRegions.Add(data);
            }
        }

        public static bool IsResourceExchangeable(RivalsCardData region, RivalsGameCardState cardState, RivalsPrincipalityState opponentPrincipality)
        {
            // Not correct type
            if (System.Array.IndexOf(EOGActionCardTradeMasterRuleEnter.ListValidResources, region.GetResourceType()) < 0)
            {
                return false;
            }
            
            // no rotation available
            if (3 - cardState.GetTotalAttributeAmountFromRotation() < 1)
            {
                return false;
            }

            // if opponent remain 0, ignore
            if (RivalsPrincipalityManager.regions.GetAttributeAmount(opponentPrincipality, region.GetResourceType()) < 1)
            {
                return false;
            }

            return true;
        }

        public static bool IsActionCompleted(RivalsGameActionState action)
        {
            // Requires an exact match: with 5 possible regions exactly 2 must be chosen, with 1
            // possible exactly 1, and with 0 possible an empty choice counts as complete.
            return (action.EogTradeMasterGainRegions.ChosenRegions.Count == System.Math.Min(EOGActionCardTradeMasterRuleEnter.NumGainResourcesMax, action.EogTradeMasterGainRegions.PossibleRegions.Count));
        }

    }
}
