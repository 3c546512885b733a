/*
 * Extends the local loopback transport so that, besides delivering each event locally, actions
 * played by this client or by server-side AI are pushed to GameSparks. Incoming actions arrive
 * through the listener's ActionPlayedEvent once InitializeListener has been called. Every outgoing
 * path serializes actions and the game's ContextState in binary format. It sends them with the
 * current match's challenge id and the context's next unique id. ShouldSendToGameSparks decides,
 * from the active player, whether this client uploads at all.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;
using Common.Net;
using Common.Unity;
using Thrift.Utilities;
using UnityEngine;

namespace Common.GameLogic.Communication
{
    public class GameSparksConnectionTransport : LocalPlayerConnectionTransport
    {
        public void InitializeListener()
        {
            CommonNetworking.Instance.GameSparksListener.ActionPlayedEvent += ReceivePlayAction;
        }

        public void RemoveListener()
        {
            CommonNetworking.Instance.GameSparksListener.ActionPlayedEvent -= ReceivePlayAction;
        }

        public override void SendStart(CommonGameState gameState, int playerId)
        {
            CommonGameState copy = gameState.Copy();
            ReceiveStart(copy, playerId);
        }

        public override void SendPlayerActionPlayed(CommonGameState gameState, CommonGameActionState action)
        {
            // The base class delivers the action locally first; the network send only happens
            // afterwards.
            base.SendPlayerActionPlayed(gameState, action);

            // get serialized ContextState
            Serializer.CurrentFormat = Serializer.Format.binary;
            var serializedContextState = Serializer.SaveAsText(gameState.ContextState);

            // An action without a PlayerId is treated as belonging to player 0.
            var activePlayerId = action.PlayerId.GetValueOrDefault(0);

            if (ShouldSendToGameSparks(gameState, activePlayerId))
            {
                string actionSerialized = Serializer.SaveAsText(action);
                // This path reads NextUniqueId.Value, so it needs a value; the list path falls
                // back to 0 instead.
                CommonNetworking.Instance.GameSparksSender.SendCyrevioAction(CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId, actionSerialized, gameState.ContextState.NextUniqueId.Value, serializedContextState);
            }            
        }

        /// <summary>
        /// Copies are delivered locally first; the same copies are then serialized and sent if this
        /// client uploads for the active player.
        /// </summary>
        public override void SendSystemActionsPlayed(CommonGameState gameState, List<CommonGameActionState> actions)
        {
            List<CommonGameActionState> copies = new List<CommonGameActionState>();

            var playerId = gameState.GetActivePlayerIdOverall();
            // An unset player id is only logged; the local delivery still runs.
            if (playerId == -1)
            {
                Debug.LogError("Player Id was not set");
            }
            
            foreach (var action in actions)
            {
                copies.Add(action.Copy());
            }

            ReceiveSystemActionsPlayed(copies);
                        
            if (ShouldSendToGameSparks(gameState, playerId))
            {
                SendActionListToGameSparks(copies, gameState);
            }            
        }

        /// <summary>
        /// Works like the system path, except that the local delivery happens before the active
        /// player is looked up.
        /// </summary>
        public override void SendAutomaticPlayerActionsPlayed(CommonGameState gameState, List<CommonGameActionState> actions)
        {
            List<CommonGameActionState> copies = new List<CommonGameActionState>();

            foreach (var action in actions)
            {
                copies.Add(action.Copy());
            }

            ReceiveAutomaticPlayerActionsPlayed(copies);

            var playerId = gameState.GetActivePlayerIdOverall();
            if (playerId == -1)
            {
                Debug.LogError("Player Id was not set");
            }

            if (ShouldSendToGameSparks(gameState, playerId))
            {
                SendActionListToGameSparks(copies, gameState);
            }
        }

        /// <summary>
        /// Serializes each action into its own string in list order, then the context state, and
        /// sends them all in one call.
        /// </summary>
        private void SendActionListToGameSparks(List<CommonGameActionState> actionList, CommonGameState gameState)
        {
            Serializer.CurrentFormat = Serializer.Format.binary;
            List<string> actionsSerialized = new List<string>();
            foreach (var action in actionList)
            {
                var actionSerialized = Serializer.SaveAsText(action);
                actionsSerialized.Add(actionSerialized);
            }

            // get serialized ContextState
            var serializedContextState = Serializer.SaveAsText(gameState.ContextState);

            CommonNetworking.Instance.GameSparksSender.SendCyrevioSysAutoAction(CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId, actionsSerialized, gameState.ContextState.NextUniqueId.GetValueOrDefault(0), serializedContextState);
        }

        /// <summary>
        /// Returns true when the active player is the local player's index, or when that player is
        /// not human and this client is the server for whichever game state is present. Example:
        /// local index 1 and active player 2 an AI, with IsServer true, gives true; with IsServer
        /// false it gives false.
        /// </summary>
        private bool ShouldSendToGameSparks(CommonGameState gameState, int activePlayer)
        {
            bool isLocalPlayerAction = activePlayer == CommonNetworking.Instance.LocalPlayer.Details.Index;

            bool isAIAction = false;
            // Rivals is tested before Cyrevio; if neither state is set, only the local-player test
            // counts.
            if (gameState.RivalsGameState != null)
            {
                isAIAction = (gameState.RivalsGameState.PlayerState[activePlayer].PlayerType != PlayerType.Human) && CommonGameComponent<Rivals.Unity.Components.RivalsGameComponent>.Instance.IsServer;
            }
            else if (gameState.CyrevioGameState != null)
            {
                isAIAction = (gameState.CyrevioGameState.Player[activePlayer].PlayerType != PlayerType.Human) && CommonGameComponent<Cyrevio.Unity.Components.CyrevioGameComponent>.Instance.IsServer;
            }
            return isLocalPlayerAction || isAIAction;
        }
    }
}
