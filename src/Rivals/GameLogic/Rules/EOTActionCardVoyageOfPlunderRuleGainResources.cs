/*
 * Runs the choose-and-gain step of the Voyage of Plunder card. Setup fills the possible regions
 * with the same three tests as the enter rule and sets a selection cap of 1, raised to 2 when the
 * player has fewer victory points than the opponent. AddChosenRegion accepts only possible
 * regions, and IsActionCompleted requires the chosen count to equal the smaller of the cap and the
 * number of possible regions. Apply turns each chosen region and tallies the gained resource types
 * into a new state on the intermediate state. Setup must run first, since it creates the lists and
 * cap the other methods read.
 */
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Rivals.GameLogic.Rules
{

    public static class EOTActionCardVoyageOfPlunderRuleGainResources
    {
        public static void Setup(RivalsGameState rivalsGameState, RivalsGameActionState action, int playerId)
        {
            // Replaces any earlier selection, so a repeated Setup starts the choice over.
            action.EotVoyageOfPlunderGainRegions = EOTVoyageOfPlunderGainRegions.CreateEmpty();
            action.EotVoyageOfPlunderGainRegions.PossibleRegions = new List<RivalsCardData>();
            action.EotVoyageOfPlunderGainRegions.ChosenRegions = new List<RivalsCardData>();
            // Default cap; the victory point comparison below may raise it.
            action.EotVoyageOfPlunderGainRegions.MaxAmountOfResources = 1;

            RivalsPrincipalityState principality = rivalsGameState.GetPrincipalityStateForPlayer(playerId);
            RivalsPrincipalityState opponentPrincipality = rivalsGameState.GetPrincipalityStateForOtherPlayer(playerId);

            List<RivalsCardData> playerRegions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            foreach (RivalsCardData region in playerRegions)
            {
                if (IsResourceExchangeable(region, region.GetCardState(principality), opponentPrincipality))
                {
                    action.EotVoyageOfPlunderGainRegions.PossibleRegions.Add(region);
                }
            }

            // Strictly fewer points are needed: 3 against 5 gives a cap of 2, while a 5 to 5 tie
            // keeps it at 1.
            if (RivalsPrincipalityManager.regions.GetAttributeAmount(principality, RivalsCardAttribute.VictoryPoint) < 
                RivalsPrincipalityManager.regions.GetAttributeAmount(opponentPrincipality, RivalsCardAttribute.VictoryPoint))
            {
                action.EotVoyageOfPlunderGainRegions.MaxAmountOfResources = 2;
            }
        }

        /// <summary>
        /// Unlike the TradeMaster gain rule there is no two-argument overload here, so callers pass
        /// validationBeforeApply themselves.
        /// </summary>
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
            // A new tally is built on every call and replaces the previous state.
            EOTActionCardVoyageOfPlunderState stateToApply = EOTActionCardVoyageOfPlunderState.CreateEmpty();
            stateToApply.ListGainResources = new Dictionary<RivalsCardAttribute, int>();

            List<RivalsCardData> listRegions = actionState.EotVoyageOfPlunderGainRegions.ChosenRegions;
            for (int i = 0; i < listRegions.Count; i++)
            {
                RivalsGameCardState state = listRegions[i].GetCardState(principality);
                // Reads the pay amount from the TradeMaster constant, so each chosen region is
                // turned by 1; a region chosen twice is turned and counted twice.
                state.IncreaseRotation(EOGActionCardTradeMasterRuleEnter.NumPayResources, principality);
                RivalsCardAttribute resourceType = listRegions[i].GetResourceType();
                // For example, chosen Grain and Lumber regions give {Grain: 1, Lumber: 1}, and two
                // Ore regions give {Ore: 2}.
                if (stateToApply.ListGainResources.ContainsKey(resourceType))
                {
                    stateToApply.ListGainResources[resourceType]++;
                }
                else
                {
                    stateToApply.ListGainResources.Add(resourceType, 1);
                }
            }
            // Only records what is gained; this method moves nothing from the opponent.
            gameState.IntermediateState.ActionCardVoyageOfPlunderState = stateToApply;
        }

        public static void AddChosenRegion(RivalsGameActionState action, RivalsCardData data)
        {
            // Regions outside the possible list are silently ignored; neither the cap nor
            // duplicates are checked here.
            if (action.EotVoyageOfPlunderGainRegions.PossibleRegions.Contains(data))
            {
                action.EotVoyageOfPlunderGainRegions.ChosenRegions.Add(data);
            }
        }

        public static bool IsResourceExchangeable(RivalsCardData region, RivalsGameCardState cardState, RivalsPrincipalityState opponentPrincipality)
        {
            // Not correct type
            if (System.Array.IndexOf(EOTActionCardVoyageOfPlunderRuleEnter.ListValidResources, region.GetResourceType()) < 0)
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
            // With a cap of 2 and 1 possible region exactly 1 must be chosen; with a cap of 1 and
            // 4 possible, exactly 1; with none possible, an empty choice is complete.
            return (action.EotVoyageOfPlunderGainRegions.ChosenRegions.Count == System.Math.Min(action.EotVoyageOfPlunderGainRegions.MaxAmountOfResources, action.EotVoyageOfPlunderGainRegions.PossibleRegions.Count));
        }

    }
}
