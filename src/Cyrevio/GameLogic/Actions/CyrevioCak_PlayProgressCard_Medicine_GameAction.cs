/*
 * Handles the Medicine progress card, which needs no player input. GenerateAll adds one action
 * when the played card is Medicine. IsValid accepts it only for the active player. Apply registers
 * a build cost modifier of one Grain and one Ore for Base_City through CostModifyerOperations.
 * Apply does not clear IntermediateState.ProgressCardState.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_Medicine_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] 
            { 
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard), 
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
            // Assumes ProgressCardState is set; other card types add nothing.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Medicine)
            {
                var actionState = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Medicine);
                actionState.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Medicine;
                actionState.PlayerId = playerId;
                actions.Add(actionState);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Compares against the active player reported by Match; PlayerId.Value throws if the
            // action carries no player.
            if (gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) == actionState.PlayerId.Value) return true;
            return false;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) 
        {
            // The bundle starts empty, so after the next two additions it holds exactly 1 Grain
            // and 1 Ore.
            var cost = CardBundleModel.CreateEmpty();
            cost.AddAmount(BaseResourceType.Grain, 1);
            cost.AddAmount(BaseResourceType.Ore, 1);
            
            // Attaches that bundle as a BuildModifier tied to Base_City; the null and the trailing
            // 1 are passed unchanged to the operation.
            CostModifyerOperations.AddModifyer(gameState.CyrevioGameState, cost, ModifierType.BuildModifier, CyrevioBuildCostType.Base_City, null, 1);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            // Automatic play with no exit command, so this action does not request leaving the
            // context.
            return ActionClassDelegate.ActionPlayType.Automatically;
        }
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }

}
