/*
 * Handles the Irrigation progress card, which hands out bonus Grain. GenerateAll adds one action
 * when the played card is Irrigation, pre-filled with a resource distribution from
 * CakProgressCardIrrigationMiningRule. IsValid checks that distribution with the same rule. Apply
 * distributes through BaseDistributeResourcesRule.ApplyCak and then clears the progress-card
 * state. It matches the Mining action except for the resource type and action id.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_Irrigation_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] 
            { 
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard), 
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {

            // Dereferences ProgressCardState directly, so a card must be in play when this runs.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Irrigation)
            {
                var actionState = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Irrigation);
                actionState.PlayerId = playerId;
                // Grain is the only input that separates this from Mining, which passes Ore to the
                // same rule.
                actionState.CyrevioGameActionState.AsResourceDistribution = CakProgressCardIrrigationMiningRule.CreateResourceState(gameState, playerId, BaseResourceType.Grain);

                actionState.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Irrigation;
                actions.Add(actionState);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The rule checks the prepared distribution carried in the action state.
            return CakProgressCardIrrigationMiningRule.IsValideBonusResourceDistibution(gameState.CyrevioGameState, actionState);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            BaseDistributeResourcesRule.ApplyCak(gameState.CyrevioGameState, actionState.CyrevioGameActionState);
            // Cleared only after the distribution runs, so the card play ends in one application;
            // if ApplyCak throws, the state stays set.
            gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            // Runs without a player choice, and no exit command is issued for the context.
            return ActionClassDelegate.ActionPlayType.Automatically;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }

}
