/*
 * Meets the PlayerController callback contract with empty overrides, so every start, finish,
 * action-played, available-actions and context-switch notification it receives is discarded.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;

namespace Common.GameLogic.Controllers {
	
	///PlayerController class used in network games, with no logic of its own
    public class NetworkPlayerController : PlayerController {

        /// <summary>
        /// Holds no state, so there is nothing to initialize.
        /// </summary>
        public NetworkPlayerController() {
        }

        public override void OnReceiveStart(CommonGameState gameState, int playerId)
        {
        }

        public override void OnReceiveGameFinished()
        {
        }

        public override void OnReceiveSystemActionsPlayed(List<CommonGameActionState> actions)
        {
        }

        public override void OnReceiveAutomaticPlayerActionsPlayed(List<CommonGameActionState> actions)
        {
        }

        public override void OnReceivePlayerActionPlayed(CommonGameActionState action)
        {
        }

        /// <summary>
        /// Available-action lists are dropped here, so no choices are offered through this
        /// controller.
        /// </summary>
        public override void OnReceiveNewAvailableActions(List<CommonGameActionState> actions)
        {
        }

        public override void OnReceiveClearAvailableActions()
        {
        }

        public override void OnReceiveActionContextSwitched(CommonContextId newContextId, CommonContextId previousContextId)
        {
        }
    }
}
