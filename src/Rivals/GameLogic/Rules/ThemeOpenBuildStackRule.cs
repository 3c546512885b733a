/*
 * Offers the top card of each open build stack as a build option. Setup resets the action's build
 * card and candidates. It then maps the theme definition of each playable top card to the
 * positions where that card could be placed. IsValid accepts the action only on the player's turn
 * with a non-empty map. Before applying, it also requires a chosen definition with PlayCard set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.GameLogic.Model;
using Rivals.GameLogic.Utilities;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{

    public static class ThemeOpenBuildStackRule
    {

        public static void Setup(CommonGameState commonGameState, CommonGameActionState action, int playerID)
        {
            // With no open stacks, Setup returns before touching the action, and IsValid then
            // rejects the action.
            if (commonGameState.RivalsGameState.OpenBuildStacks == null)
                return;
            action.RivalsGameActionState.BuildCard = Model.BaseBuildCard.CreateEmpty();
            action.RivalsGameActionState.AsBuildCandidates = BaseBuildCandidates.CreateEmpty();
            Dictionary<ThemeCardDefinition, List<CardGridPosition>> openBuildStackCandidatesMap = new Dictionary<ThemeCardDefinition, List<CardGridPosition>>();
            // collect candidate for each card that is playable from the open stacks
            foreach (KeyValuePair<RivalsCardIds, RivalsCardStack> kvp in commonGameState.RivalsGameState.OpenBuildStacks)
            {
                // Empty stacks are skipped, and the card at index 0 is treated as the one the
                // stack offers.
                if (kvp.Value.Cards.Count <= 0)
                    continue;
                RivalsGameCardState cardState = kvp.Value.Cards[0];
                RivalsGameCardDefinition cardDef = cardState.CardData.GetCardDefinition();
                if (!BaseBuildHandCardRule.IsCardDefinitionPlayable(cardDef, commonGameState, playerID))
                {
                    continue;
                }
                List<CardGridPosition> candidate = RivalsCandidateRule.GetCandidates(cardState.CardData.GetCardDefinition(), commonGameState.RivalsGameState, playerID);
                // A card that is playable but has nowhere to go (null or empty candidates) is left
                // out of the map, so it never appears as an option.
                if (candidate == null || candidate.Count <= 0)
                    continue;
                // If the top cards of two stacks share a theme definition, the first one iterated
                // keeps its entry and the later one is ignored.
                if (!openBuildStackCandidatesMap.ContainsKey(cardState.CardData.ThemeCardDefinition))
                {
                    openBuildStackCandidatesMap.Add(cardState.CardData.ThemeCardDefinition, candidate);
                }
            }
            action.RivalsGameActionState.AsBuildCandidates.OpenBuildStackCandidatesMap = openBuildStackCandidatesMap;
        }

        public static bool IsValid(CommonGameState commonGameState, RivalsGameActionState action, int playerID, bool validationBeforeApply)
        {
            RivalsGameState gameState = commonGameState.RivalsGameState;
            // can it be build from open stacks
            if (commonGameState.RivalsGameState.OpenBuildStacks == null)
            {
                return false;
            }
            // no turn for this player
            if (gameState.MatchState.GetActivePlayerId(gameState) != playerID)
            {
                return false;
            }
            // no candidates
            if (action.AsBuildCandidates == null
                || action.AsBuildCandidates.OpenBuildStackCandidatesMap == null
                || action.AsBuildCandidates.OpenBuildStackCandidatesMap.Count <= 0)
            {
                return false;
            }
            if (validationBeforeApply)
            {
                if (action.BuildCard.CardDefinition == null)
                {
                    return false;
                }
                // Once a definition is chosen, the result of the pre-apply pass is simply the
                // PlayCard flag.
                return action.BuildCard.PlayCard;
            }
            return true;
        }
    }
}
