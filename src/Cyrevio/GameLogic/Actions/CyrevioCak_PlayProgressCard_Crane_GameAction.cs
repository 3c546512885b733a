/*
 * Resolves a played Crane card as an automatic action in the shared play-progress-card context.
 * When the pending card is a Crane, GenerateAll creates one action with no extra state. Apply then
 * registers three build modifiers through CostModifyerOperations: one Coin for Politics, one Cloth
 * for Trade and one Paper for Science. Afterwards it clears the pending progress card state.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_Crane_GameAction
    {

        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // No action is generated for any other card type, so this class stays silent while a
            // different card is pending.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Crane)
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Crane);
                action.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Crane;
                action.PlayerId = playerId;
                actions.Add(action);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Valid only for the active player; the card needs no further input to check.
            return gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) == actionState.PlayerId.Value;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // Each city improvement type gets its own new one-resource bundle. Reassigning the
            // variable means no call receives a bundle that a later line modifies.
            var bundle = CardBundleModel.CreateEmpty();
            bundle.AddAmount(CakResourceType.Coin, 1);
            CostModifyerOperations.AddModifyer(gameState.CyrevioGameState, bundle, ModifierType.BuildModifier, null, CityImprovementType.Politics, 1);

            bundle = CardBundleModel.CreateEmpty();
            bundle.AddAmount(CakResourceType.Cloth, 1);
            CostModifyerOperations.AddModifyer(gameState.CyrevioGameState, bundle, ModifierType.BuildModifier, null, CityImprovementType.Trade, 1);

            bundle = CardBundleModel.CreateEmpty();
            bundle.AddAmount(CakResourceType.Paper, 1);
            CostModifyerOperations.AddModifyer(gameState.CyrevioGameState, bundle, ModifierType.BuildModifier, null, CityImprovementType.Science, 1);

            // Cleared after all three modifiers are added, ending the Crane play in a single step.
            gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            // Unlike the player-driven card actions, this one is marked Automatically, because the
            // Crane asks the player for no choices.
            return ActionClassDelegate.ActionPlayType.Automatically;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // Returns None rather than LeaveContextAfterAction, so no context exit command is
            // attached to this action.
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
