/*
 * Sets up and resolves a Voyage of Plunder choice of regions that give up rotation, driven by a
 * resource map in the game's intermediate state. Setup expands the map into candidate regions, one
 * entry per unit each region can supply. Picks go through AddChosenRegion, and IsActionCompleted
 * and IsValid check the pick count and the active player. Apply lowers rotation once per pick, and
 * ReleaseIntermediateState nulls the map after Setup has read it.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;

namespace Rivals.GameLogic.Rules
{

    public static class EOTActionCardVoyageOfPlunderRulePayResources
    {
        public static void Setup(RivalsGameState rivalsGameState, RivalsGameActionState action, int playerId)
        {
            // Fresh empty lists replace any candidates or picks left from an earlier setup.
            action.EotVoyageOfPlunderGainRegions = EOTVoyageOfPlunderGainRegions.CreateEmpty();
            action.EotVoyageOfPlunderGainRegions.PossibleRegions = new List<RivalsCardData>();
            action.EotVoyageOfPlunderGainRegions.ChosenRegions = new List<RivalsCardData>();

            RivalsPrincipalityState principality = rivalsGameState.GetPrincipalityStateForPlayer(playerId);

            List<RivalsCardData> playerRegions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            Dictionary<RivalsCardAttribute, int> listGainResources = rivalsGameState.IntermediateState.ActionCardVoyageOfPlunderState.ListGainResources;
            // Copying the map lets Setup count down the remaining need per resource while the
            // stored map stays unchanged. Regions whose type is not a key are skipped.
            Dictionary<RivalsCardAttribute, int> remainingGainResources = new Dictionary<RivalsCardAttribute, int>(listGainResources);
            RivalsCardAttribute[] listValidResources = new RivalsCardAttribute[listGainResources.Keys.Count];
            listGainResources.Keys.CopyTo(listValidResources, 0);

            foreach (RivalsCardData region in playerRegions)
            {
                RivalsCardAttribute resourceType = region.GetResourceType();
                if (System.Array.IndexOf(listValidResources, resourceType) >= 0)
                {
                    // Each region supplies min(its rotation amount, remaining need). With a need
                    // of 3 and two regions holding 2 each, the first gives 2 and the second gives
                    // 1.
                    int maxRotations = System.Math.Min(region.GetCardState(principality).GetTotalAttributeAmountFromRotation(), 
                                                       remainingGainResources[resourceType]);
                    remainingGainResources[resourceType] -= maxRotations;
                    for (int i = 0; i < maxRotations; ++i)
                    {
                        // The same region can appear several times, once for each unit it
                        // supplies.
                        action.EotVoyageOfPlunderGainRegions.PossibleRegions.Add(region);
                    }
                }
            }
        }

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState)
        {
            return IsValid(action, commonGameState, true);
        }

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
            // An id of 1 maps to 0 and every other id maps to 1.
            int playerId = action.PlayerId.Value == 1 ? 0 : 1;

            // Is correct player
            if (playerId != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState))
            {
                return false;
            }

            // Check action is completed (has enough targets)
            if (validationBeforeApply)
            {
                // When validationBeforeApply is false, only the active-player check applies.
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

            foreach (RivalsCardData region in actionState.EotVoyageOfPlunderGainRegions.ChosenRegions)
            {
                RivalsGameCardState state = region.GetCardState(principality);
                // Each chosen entry, repeats included, takes NumPayResources off that region's
                // rotation.
                state.DecreaseRotation(EOTActionCardVoyageOfPlunderRuleEnter.NumPayResources, principality);
            }
        }

        public static void AddChosenRegion(RivalsGameActionState action, RivalsCardData data)
        {
            // Only membership is checked, so a listed region can be added again. Anything not in
            // PossibleRegions is dropped.
            if (action.EotVoyageOfPlunderGainRegions.PossibleRegions.Contains(data))
            {
                action.EotVoyageOfPlunderGainRegions.ChosenRegions.Add(data);
            }
        }

        public static bool IsActionCompleted(RivalsGameActionState action)
        {
            return IsActionCompleted(action, true);
        }

        public static bool IsActionCompleted(RivalsGameActionState action, bool validationBeforeApply)
        {
            // With three candidates and a larger NumGainResourcesMax, exactly three picks complete
            // the action, and any other count does not.
            return (action.EotVoyageOfPlunderGainRegions.ChosenRegions.Count == System.Math.Min(EOTActionCardVoyageOfPlunderRuleEnter.NumGainResourcesMax, action.EotVoyageOfPlunderGainRegions.PossibleRegions.Count));
        }

        public static void ReleaseIntermediateState(RivalsGameState rivalsGameState)
        {
            // Setup copies this map into a new dictionary, which throws on null, so this release
            // must follow Setup.
            rivalsGameState.IntermediateState.ActionCardVoyageOfPlunderState.ListGainResources = null;
        }
    }
}
