/*
 * Handles the resource-type choice for the Resource Monopoly progress card. GenerateAll adds one
 * action with an empty ResourceTypeToChoose state for the player to fill. IsValid and Apply go to
 * the resource-type methods of CakProgressCardMonopolyRule. Apply does not clear
 * ProgressCardState, so the card state stays set after this action leaves the context.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_ResourceMonopoly_GameAction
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

            // Assumes ProgressCardState is set; other card types add nothing.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.ResourceMonopoly)
            {
                var actionState = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_ResourceMonopoly);
                actionState.PlayerId = playerId;
                // Empty state: the player names the resource, and nothing is precomputed.
                actionState.CyrevioGameActionState.AsResourceTypeToChoose = ResourceTypeToChoose_GameActionState.CreateEmpty();

                actionState.CyrevioGameActionState.AsProgressCardType = ProgressCardType.ResourceMonopoly;
                actions.Add(actionState);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The validationBeforeApply flag is forwarded unchanged.
            return CakProgressCardMonopolyRule.IsValidResourceType(gameState.CyrevioGameState, actionState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // Applies only the chosen resource type; ProgressCardState is left as it is here.
            CakProgressCardMonopolyRule.ApplyResourceType(gameState.CyrevioGameState, actionState);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            // Waits for the player's choice, and the context is left once the action is applied.
            return ActionClassDelegate.ActionPlayType.Player;
        }
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }

}
