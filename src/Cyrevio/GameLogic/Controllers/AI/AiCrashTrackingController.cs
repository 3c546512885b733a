/*
 * Creates one crash tracker per player when a game starts and routes player-controller events to
 * them: newly available actions restart a player's check, and any played action stops it. Trackers
 * live as components on this object, keyed by player index. They call IsWaitingForOtherPlayers so
 * that an idle AI is reported only after every other player has stopped waiting. OnDestroy removes
 * the components and empties the map.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Net;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Unity;
using Common.GameLogic.Model;
using UnityEngine.Events;
using Common.GameLogic.Controllers;
using System;
using Cyrevio.GameLogic.Controllers;

namespace Cyrevio.GameLogic.Controllers.AI
{
    public class AiCrashTrackingController : MonoBehaviour
    {
        [Tooltip("Crash Tracker won't wait for these actionIds as other players have to play their action first.")]
        [SerializeField]
        private List<CyrevioGameActionId> dontWaitForActionIds;
        


        [SerializeField]
        private float waitSecondsForAiCrash = 5;

        /// <summary>
        /// Keyed by player index. Events for an index that was never added here are ignored by both
        /// handlers.
        /// </summary>
        private Dictionary<int, AiCrashTracking> crashTrackers = new Dictionary<int, AiCrashTracking>();

        void Start()
        {
            UnityPlayerController.Instance.WhenAnyActionsForAllPlayersAvailable( this, OnNewActionsAvailable );
            UnityPlayerController.Instance.WhenAnyActionPlayed( this, OnAnyActionPlayed );
            UnityPlayerController.Instance.WhenGameStarted( this, OnGameStarted );
        }

        void OnDestroy()
        {
            foreach (var c in crashTrackers.Values)
            {
                Destroy( c );
            }
            crashTrackers.Clear();
        }

        public bool IsWaitingForOtherPlayers( AiCrashTracking tracker )
        {
            // Only return true if some other tracker is waiting for the player to play
            foreach (var c in crashTrackers.Values)
            {
                // Skips the asking tracker itself, so a lone waiting player never blocks its own
                // report.
                if (c != tracker && c.IsWaitingForPlay)
                {
                    return true;
                }
            }
            return false;
        }

        private void OnGameStarted( DelayedControllerEvent delayedEvent )
        {
            foreach( var player in PlayerCollection.Instance.PlayersInCurrentGame.Values )
            {
                var c = gameObject.AddComponent<AiCrashTracking>();
                // Every tracker receives this same list object and the same wait time.
                c.Setup( this, player, waitSecondsForAiCrash, dontWaitForActionIds );
                // Dictionary.Add throws if an index is already present, so player indexes in the
                // current game must be unique.
                crashTrackers.Add( player.Index, c );
            }
        }

       

        private void OnAnyActionPlayed( CommonGameActionState state, DelayedControllerEvent delayedEvent )
        {
            // Stop tracking this player as they've played their action.
            if (state.PlayerId.HasValue && crashTrackers.ContainsKey(state.PlayerId.Value))
            {
                var crash = crashTrackers[state.PlayerId.Value];
                crash.StopCrashTracking();
            }
        }

        private void OnNewActionsAvailable(List<CommonGameActionState> actions, DelayedControllerEvent delayedEvent )
        {
            // The player comes from the event, not from the actions, so an empty list still
            // reaches the tracker and clears that player's waiting flag.
            int playerId = delayedEvent.PlayerId;
            if (crashTrackers.ContainsKey(playerId))
            {
                var player = PlayerCollection.Instance.GetPlayerDetailsByIndex(playerId);
                var crash = crashTrackers[playerId];
                crash.CheckCrashTracking(actions);
            }
        }
    }
}
