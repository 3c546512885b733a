/*
 * Vibrates the device when a game starts and when the turn passes to the local player, but only if
 * vibration is enabled in the game options. Start registers with the player controller for game
 * start and for both next-player actions, the start-phase one and the regular one. On each turn
 * change, the active player id is read from the delayed event's game state. During the start phase
 * it uses the start-phase lookup. The id is then compared with the local player's index.
 */
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity.Utilities;
using Common.GameLogic.Controllers;
using Cyrevio.GameLogic.Model;

using UnityEngine;

namespace Common.IngameMenu.Handlers
{
    public class VibrateOnPlayersTurn : MonoBehaviour
    {
        /// <summary>
        /// Durations are in milliseconds and can be edited in the inspector. Game start uses the
        /// longer default of 400, and the local player's turn uses 200.
        /// </summary>
        [SerializeField]
        private long vibrateOnGameStartMilliSec = 400;
        [SerializeField]
        private long vibrateOnMyTurnMilliSec = 200;

        private void Start()
        {
            UnityPlayerController.Instance.WhenGameStarted(this, OnStartGame);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_NextPlayer), this, OnNextPlayer);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_NextPlayer), this, OnNextPlayer);
        }

        private void OnStartGame(DelayedControllerEvent delayedEvent)
        {
            Vibrate(longVibrate: true);
        }

        private void OnNextPlayer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            var playersTurn = GetPlayerIndex(delayedEvent);
            var localIndex = CommonNetworking.Instance.LocalPlayer.Details.Index;
            if (playersTurn == localIndex)
            {
                Vibrate();
            }
        }

        private void Vibrate(bool longVibrate = false)
        {
            // The option is read on every call, so a change to the vibration setting takes effect
            // at the next turn.
            var settings = UnityGameBase.Game.Instance.gameOptions as CyrevioUniverseGameOptions;
            if (settings.EnableVibration)
            {
                Common.Unity.Utilities.Vibration.Vibrate(longVibrate ? vibrateOnGameStartMilliSec : vibrateOnMyTurnMilliSec);
            }
        }

        private int GetPlayerIndex(DelayedControllerEvent delayedEvent)
        {
            int playersTurn;
            // The start phase has its own active-player lookup. The id returned is compared
            // directly with Details.Index, so both are treated as the same player index.
            if (delayedEvent.CyrevioGameState.Match.IsStartPhase(delayedEvent.CyrevioGameState))
            {
                playersTurn = delayedEvent.GameState.CyrevioGameState.Match.GetActiveStartPhasePlayerId(delayedEvent.GameState.CyrevioGameState);
            }
            else
            {
                playersTurn = delayedEvent.GameState.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.GameState.CyrevioGameState);
            }
            return playersTurn;
        }
        
    }
}
