/*
 * Builds, validates and applies the single player action that chooses a card in the spy
 * progress-card context. GenerateAll pre-fills the card choices from the current game state.
 * IsValid defers entirely to the spy rule for the acting player. Apply hands the chosen cards to
 * that rule and then closes the progress-card state.
 */
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions {
    public static class CyrevioCak_Spy_SelectCard_GameAction {
        public static CommonContextId[] ValidContexts() {
            return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard_Spy_SelectCard) };
        }

        /// <summary>
        /// Adds exactly one action per call. Its card choices come from
        /// CakProgressCardSpyRule.CreatePlayerCards, and its progress card type is tagged as Spy.
        /// </summary>
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_Spy_SelectCard);
            action.PlayerId = playerId;
            action.CyrevioGameActionState.AsSpy = CakProgressCardSpyRule.CreatePlayerCards(gameState.CyrevioGameState);
            action.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Spy;
            actions.Add(action);
        }

        /// <summary>
        /// Only the game state and the player id are checked; the validationBeforeApply flag and
        /// the hints are not consulted.
        /// </summary>
        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
            bool isValid = CakProgressCardSpyRule.IsValid(gameState.CyrevioGameState, actionState.PlayerId.Value);
            return isValid;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
            CakProgressCardSpyRule.SelectCard(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsSpy, actionState.PlayerId.Value);
            // This is cleared only after SelectCard has run, so that call still sees the
            // progress-card state set.
            gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
        }

        public static ActionClassDelegate.ActionPlayType PlayType() {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
