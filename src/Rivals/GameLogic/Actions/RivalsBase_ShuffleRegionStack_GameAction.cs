/*
 * Shuffles the region build stack as a system step of the Base_ShuffleStacks context. GenerateAll
 * copies the cards of BuildStacks[RegionStack] into a new RivalsCardStack, shuffles that copy and
 * stores it on the action. Apply then installs the stored stack in place of the game's region
 * stack, so the new order reaches the game state only when Apply runs.
 */
using System.Linq;
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
    // disable warnings for unused variables in actions
#pragma warning disable 0168 // variable is declared but never used
#pragma warning disable 0219 // variable is assigned but its value is never used
    
    public static class RivalsBase_ShuffleRegionStack_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ShuffleStacks) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_ShuffleRegionStack);
            action.PlayerId = playerId;
            // The payload type is the event-stack one, AsShuffleEventStack, which is reused here
            // to hold the region cards.
            action.RivalsGameActionState.AsShuffleEventStack = BaseShuffleEventStack.CreateEmpty();

            // Get all region cards in a manipulative list
            RivalsCardStack list = new RivalsCardStack();
            // StackType and ThemeSet are set on the copy because Apply installs this object as the
            // region stack, replacing the original along with its properties.
            list.StackType = StackType.RegionStack;
            list.ThemeSet = RivalsThemeSetTypes.BasicBuildSet;
            list.Cards = new List<RivalsGameCardState>();
            // AddRange copies the card references into a new list, so shuffling reorders only this
            // copy and the list in BuildStacks keeps its order until Apply.
            list.Cards.AddRange(gameState.RivalsGameState.BuildStacks[StackType.RegionStack].Cards);

            // Shuffle the region stack
            list.Shuffle(gameState);

            // Save in available actionState ( to be not manipulated by player on client side )
            action.RivalsGameActionState.AsShuffleEventStack.ShuffledCards = list;
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return true;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // Reset the shuffled stack
            gameState.RivalsGameState.BuildStacks[StackType.RegionStack] = actionState.RivalsGameActionState.AsShuffleEventStack.ShuffledCards;
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.System;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
