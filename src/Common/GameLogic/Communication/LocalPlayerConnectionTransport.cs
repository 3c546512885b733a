/*
 * In-process transport that loops every Send call back to the matching Receive event on the same
 * object. Each outgoing game state or action goes through CopyMeasured, which is handed BytesSend
 * by reference, and the result is what the Receive side gets. Delivery runs through
 * ArtificalDelayed.CallAsync, which invokes the handler at once, so subscribers have run by the
 * time the Send method returns.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;

namespace Common.GameLogic.Communication
{
    public class LocalPlayerConnectionTransport : PlayerConnectionTransport
    {
        public override void SendStart(CommonGameState gameState, int playerId)
        {
            // The closure captures cpyGameState, the CopyMeasured result, rather than the caller's
            // gameState.
            CommonGameState cpyGameState = gameState.CopyMeasured(ref BytesSend);
            ArtificalDelayed.CallAsync(delegate
                {
                    ReceiveStart(cpyGameState, playerId);
                });
        }

        /// <summary>
        /// Nothing is measured here; only the event is raised.
        /// </summary>
        public override void SendGameFinished()
        {                                
            ArtificalDelayed.CallAsync(delegate {ReceiveGameFinished();});
        }

        /// <summary>
        /// Only the actions are forwarded, each passed through CopyMeasured in the original order.
        /// </summary>
        public override void SendSystemActionsPlayed(CommonGameState gameState, List<CommonGameActionState> actions)
        {
            List<CommonGameActionState> cpyActions = new List<CommonGameActionState>();
            foreach (var action in actions)
            {
                cpyActions.Add(action.CopyMeasured(ref BytesSend));
            }
            ArtificalDelayed.CallAsync(delegate { ReceiveSystemActionsPlayed(cpyActions);});

        }

        public override void SendAutomaticPlayerActionsPlayed(CommonGameState gameState, List<CommonGameActionState> actions)
        {
            List<CommonGameActionState> cpyActions = new List<CommonGameActionState>();
            foreach (var action in actions)
            {
                cpyActions.Add(action.CopyMeasured(ref BytesSend));
            }
            ArtificalDelayed.CallAsync(delegate { ReceiveAutomaticPlayerActionsPlayed(cpyActions); });

        }

        /// <summary>
        /// Ends in ReceivePlayAction, the same handler the GameSparks transports attach to incoming
        /// network actions.
        /// </summary>
        public override void SendPlayAction(CommonGameState gameState, CommonGameActionState action)
        {
            CommonGameActionState cpyAction = action.CopyMeasured(ref BytesSend);
            
            ArtificalDelayed.CallAsync(delegate
                {
                    ReceivePlayAction(cpyAction);
                });
        }

        public override void SendPlayerActionPlayed(CommonGameState gameState, CommonGameActionState action)
        {
            CommonGameActionState cpyAction = action.CopyMeasured(ref BytesSend);            
            ArtificalDelayed.CallAsync(delegate { ReceivePlayerActionPlayed(cpyAction); });

        }

        /// <summary>
        /// An empty input list still raises the event, with an empty list.
        /// </summary>
        public override void SendNewAvailableActions(List<CommonGameActionState> actions)
        {
            List<CommonGameActionState> cpyActions = new List<CommonGameActionState>();
            foreach (var action in actions)
            {
                cpyActions.Add(action.CopyMeasured(ref BytesSend));
            }
            ArtificalDelayed.CallAsync(delegate { ReceiveNewAvailableActions(cpyActions); });

        }

        public override void SendClearAvailableActions()
        {                        
            ArtificalDelayed.CallAsync(delegate { ReceiveClearAvailableActions(); });
        }

        /// <summary>
        /// Context ids are passed as they are, without CopyMeasured, so BytesSend does not grow.
        /// </summary>
        public override void SendActionContextSwitched(CommonContextId newContextId, CommonContextId previousContextId)
        {                        
            ArtificalDelayed.CallAsync(delegate { ReceiveActionContextSwitched(newContextId, previousContextId); });
        }
    }
}
