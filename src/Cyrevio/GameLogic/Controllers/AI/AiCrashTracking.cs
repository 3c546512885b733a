/*
 * Watches one player's pending actions and reports an AI crash if that player stays idle too long.
 * The controller calls Setup once, then calls CheckCrashTracking when new actions arrive and
 * StopCrashTracking when the player plays; both cancel any running wait. For an AI player with
 * pending actions, a coroutine sleeps for the configured time and keeps sleeping while any other
 * tracker is still waiting. It then sends the player index and a list of the pending action ids.
 */
using System.Collections;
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
    public class AiCrashTracking : MonoBehaviour
    {
        /// <summary>
        /// True whenever the last action list was non-empty, for human and AI players alike, which
        /// is what lets other trackers hold back their reports.
        /// </summary>
        public bool IsWaitingForPlay { get; private set; }

        private PlayerDetails player;
        private AiCrashTrackingController controller;
        private List<CyrevioGameActionId> dontWaitForActionIds;
        private float waitSecondsForAiCrash = 5;
        private string description = string.Empty;

        public void Setup( AiCrashTrackingController c, PlayerDetails p, float waitSeconds, List<CyrevioGameActionId> dontWaitFor )
        {
            this.controller = c;
            this.player = p;
            this.waitSecondsForAiCrash = waitSeconds;
            this.dontWaitForActionIds = dontWaitFor;
        }

        public void StopCrashTracking()
        {
            IsWaitingForPlay = false;
            StopAllCoroutines();
        }

        public void CheckCrashTracking( List<CommonGameActionState> actions )
        {
            // Saved before the early returns so the description always matches the latest list.
            SaveDescription( actions );
            StopAllCoroutines();
            IsWaitingForPlay = ( actions.Count > 0 );
            if (!player.IsAiPlayer())
            {
                return;
            }
            if ( actions.Count == 0 )
            {
                return;
            }

            // Only check for these actions once we've handled all the others first.
            if (actions.Count == 1)
            {
                // A single remaining action whose id is in the skip list starts no timer. With two
                // or more actions the skip list is not consulted.
                foreach( var actionId in dontWaitForActionIds)
                {
                    if ( actions.Find( a => a.CommonActionId.CyrevioActionId == actionId) != null )
                    {
                        return;
                    }
                }
            }

            StartCoroutine( WaitForAiToPlay( player.Index ) );
        }

        private void SaveDescription( List<CommonGameActionState> actions )
        {
            description = string.Empty;
            for( int i = 0; i < actions.Count; i++ )
            {
                var action = actions[i];
                // Two actions with id values 3 and 7 give "3, 7".
                description += action.CommonActionId.CyrevioActionId.Value.ToString();
                if (i < actions.Count-1)
                {
                    description += ", ";
                }
            }
        }

        private IEnumerator WaitForAiToPlay( int playerId )
        {
            do
            {
                // The loop body runs at least once, so a report comes no sooner than
                // waitSecondsForAiCrash after the actions arrived.
                yield return new WaitForSeconds( waitSecondsForAiCrash );
            }
            while (controller.IsWaitingForOtherPlayers( this ));

            CommonNetworking.Instance.GameSparksSender.SendAiCrash( playerId, description );
        }
    }
}
