/*
 * Places two new region cards into a player's principality after a settlement has been built.
 * GetRegionSelection prepares the choice: grid positions come from RivalsCandidateRule, and the
 * two region definitions come either from a pair stored by a scout action or from the region build
 * stack. Apply puts region i at candidate i for i = 0 and 1, then removes newRegionAmount cards
 * from the region stack. It also clears LastBuildSettlement, which IsValid requires to be set, so
 * only one region build passes validation per recorded settlement.
 */
namespace Rivals.GameLogic.Rules
{
    using System.Collections.Generic;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;

    public static class BaseBuildRegionRule
    {
        /// <summary>
        /// Number of regions drawn from and removed from the region stack per build; Apply's loop
        /// is fixed to indices 0 and 1 and does not read this value.
        /// </summary>
        public const int newRegionAmount = 2;

        public static void Apply(RivalsGameState gameState, RivalsGameActionState actionState, int playerID)
        {
            var regionSelection = actionState.RegionSelection;
            var principality = gameState.GetPrincipalityStateForPlayer(playerID);
            // Regions[i] is paired with Candidates[i], so both lists need at least two entries or
            // the indexing throws.
            for (var i = 0; i <= 1; i++)
            {
                var region = RivalsGameCardState.CreateCard(regionSelection.Regions[i], playerID, regionSelection.Candidates[i], false);
                RivalsPrincipalityManager.cards.AddCardToPosition(principality, regionSelection.Candidates[i], region, true);
            }

            gameState.RemoveCardFromStack(StackType.RegionStack, newRegionAmount);
            // Clearing this makes IsValid return false until BaseBuildRule.ApplyBuildStarted
            // records another settlement build.
            gameState.IntermediateState.LastBuildSettlement = null;
        }

        public static bool IsValid(CommonGameState gameState, RivalsGameActionState actionState, bool validationBeforeApply)
        {
            // LastBuildSettlement is only set by BaseBuildRule.ApplyBuildStarted for a settlement
            // build.
            if (gameState.RivalsGameState.IntermediateState.LastBuildSettlement == null)
            {
                return false;
            }

            // validation with rules
            if (!validationBeforeApply)
            {
                return true;
            }

            return true;
        }

        public static BaseBuildRegions GetRegionSelection(CommonGameState gameState, int playerId)
        {
            var regionSelection = BaseBuildRegions.CreateEmpty();
            regionSelection.Candidates = RivalsCandidateRule.CreateRegionCandidates(gameState.RivalsGameState, playerId);

            // Scout-picked regions are used only when exactly two are stored; any other count
            // falls back to the stack.
            if (AreRegionsSelectedByScout(gameState.RivalsGameState))
            {
                // Fills the existing Regions list in place instead of replacing it, so that list
                // must not be null.
                SetupRegionsListByScoutActionChoice(gameState.RivalsGameState, regionSelection.Regions);
            }
            else
            {
                regionSelection.Regions = gameState.RivalsGameState.GetCardDefinitionsFromBuildStack(StackType.RegionStack, newRegionAmount);
            }

            return regionSelection;
        }

        private static bool AreRegionsSelectedByScout(RivalsGameState gameState)
        {
            if (gameState.IntermediateState.ScoutSelectedRegions == null || gameState.IntermediateState.ScoutSelectedRegions.Count != 2)
            {
                return false;
            }

            return true;
        }

        private static void SetupRegionsListByScoutActionChoice(RivalsGameState gameState, List<ThemeCardDefinition> regionsList)
        {
            regionsList.Clear();
            foreach (var region in gameState.IntermediateState.ScoutSelectedRegions)
            {
                regionsList.Add(region);
            }

            // Clearing the scout choice means a later call to GetRegionSelection draws from the
            // stack again.
            gameState.IntermediateState.ScoutSelectedRegions.Clear();
        }
    }
}
