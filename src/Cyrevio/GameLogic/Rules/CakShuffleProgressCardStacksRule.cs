/*
 * Shuffles the progress-card stacks in two steps. CreateShuffleState copies every category's stack
 * into an action state and shuffles it there. Apply replaces the game's stacks with a copy of that
 * shuffled result.
 */
using System;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakShuffleProgressCardStacksRule
    {
        public static Shuffle_ProgressCards_GameActionState CreateShuffleState(CommonGameState gameState)
        {
            Shuffle_ProgressCards_GameActionState state = Shuffle_ProgressCards_GameActionState.CreateEmpty();
            
            // A list is copied for every value of CityImprovementType, so the game state's lists
            // are not touched until Apply.
            foreach (CityImprovementType type in Enum.GetValues(typeof(CityImprovementType)))
            {
                state.Stacks.Stacks[type] = gameState.CyrevioGameState.ProgressCardStacks.GetCategoryListCopy(type);
            }
            
            // The random generator is created from NextUniqueId, or from 0 when that id is unset.
            state.Stacks.Shuffle(gameState.CreateRNG(gameState.ContextState.NextUniqueId ?? 0));
            
            return state;
        }

        public static void Apply(CyrevioGameState gameState, CyrevioGameActionState action)
        {
            gameState.ProgressCardStacks = action.AsShuffleProgressCards.Stacks.Copy();
        }
    }
}
