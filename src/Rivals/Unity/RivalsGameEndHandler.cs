/*
 * Ends a Rivals match, either through the game-end action or through a direct EndGame call. Start
 * registers with the player controller for every action, to remember the latest delayed event, and
 * for the game-end action. EndGame shows a victory or defeat overlay, sends the result to
 * GameSparks, closes the challenge and clears highlights. It then asks the latest delayed event to
 * wait on this handler and raises OnRivalsGameEnded with the winner's index. Instance points to
 * the most recently awakened handler.
 */
using System;
using Cyrevio.GameLogic.Model;
using Common;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu;
using Common.IngameMenu.Handlers;
using Common.Net;
using Common.Net.PlayerStatistics;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Audio;
using GameSparks.Core;
using Rivals.GameLogic.Model;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Rivals.Unity
{
    public class RivalsGameEndHandler : CommonGameEndHandler
    {
        public event Action<int> OnRivalsGameEnded;

        /// <summary>
        /// Set in Awake and never cleared.
        /// </summary>
        public static RivalsGameEndHandler Instance { get; private set; }

        // we need to save the last event so we can delay the overlay showing until all post-game updates have been completed
        private DelayedControllerEvent lastDelayedEvent;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            UnityPlayerController.Instance.WhenAnyActionPlayed(this, OnAnyActionPlayed);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_GameEnd), this, EndGameViaAction);
        }

        private void OnDestroy()
        {
            // Subscriptions are removed only during play and only while the controller still
            // exists.
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void OnAnyActionPlayed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Each action overwrites this field, so only the most recent delayed event is kept.
            lastDelayedEvent = delayedEvent;
        }

        private void EndGameViaAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            lastDelayedEvent = delayedEvent;
            // The winner comes from the game state's intermediate state. Passing true marks the
            // action path, so game-finished analytics is sent on a win.
            EndGame(delayedEvent.RivalsGameState.IntermediateState.VictoriousPlayer.Value, true);
        }

        public void EndGame(int victoriousPlayer, bool hasEndedViaAction = false)
        {
            // The winner is matched by index: a local index of 2 and a victorious player of 2
            // count as a win. RivalsPlayerLeftHandler passes the local index, so that path always
            // takes the victory branch.
            bool localPlayerWon = (CommonNetworking.Instance.LocalPlayer.Details.Index == victoriousPlayer);
            if (localPlayerWon)
            {
                LocalPlayerWonGame(hasEndedViaAction);
            }
            else
            {
                LocalPlayerLostGame();
            }

            SendGameEndInfoToGameSparks(localPlayerWon, victoriousPlayer);
            CloseChallenge();

            RivalsPrincipalitysComponent.Instance.HideAllHighlights();

            // If no action has been played yet, lastDelayedEvent is null and nothing is held.
            if (lastDelayedEvent != null)
            {
                lastDelayedEvent.Wait(this);
            }

            if (OnRivalsGameEnded != null)
            {
                OnRivalsGameEnded(victoriousPlayer);
            }
        }

        private void SendGameEndInfoToGameSparks(bool localPlayerWon, int victoriousPlayer)
        {
            // This sets a static serializer format, so it also affects any Thrift serialization
            // that follows.
            Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;

            // We should only save the players in the current Game. Sometimes the PlayerCollection will contain more players
            // because not all of them have left the lobby. This would lead to a wrong number of players and therefore wrong victory points.
            var playersInCurrentGame = new System.Collections.Generic.List<PlayerDetails>(PlayerCollection.Instance.PlayersInCurrentGame.Values);
            GSData gsDataRivalsWinLose = StatisticsUtils.GetWinLoseStatsForRivals(playersInCurrentGame, victoriousPlayer);

            ExpansionsEnum expansion = ExpansionsEnum.RivalsBaseGame;
            string mapName = StatisticsUtils.GetCurrentMapName();
            CommonNetworking.Instance.GameSparksSender.SendGameIsOver(expansion, mapName, localPlayerWon, gsDataRivalsWinLose, "rivalStateString?");
        }

        private void HandleGameResult(GSData gameReward)
        {
        }

        private void SetGameStatistics(ServerStatistics stats)
        {
            // Not setting stats for Rivals
        }

        private void LocalPlayerWonGame(bool hasEndedViaAction)
        {
            bool isVictory = true;
            ShowGameEndDialogue(isVictory);

            // Analytics is sent only for wins that came through the game-end action; losses and
            // direct EndGame calls skip it.
            if (hasEndedViaAction)
            {
                SendAnalyticsGameFinished();
            }
        }

        private void LocalPlayerLostGame()
        {
            bool isVictory = false;
            ShowGameEndDialogue(isVictory);
        }

        private void ShowGameEndDialogue(bool localPlayerWon)
        {
            // Other window overlays owned by this handler are hidden before the end dialogue is
            // queued.
            OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);

            LString titleLString = new LString("rivals_game_end_headline");
            LString bodyLString;

            if (localPlayerWon)
            {
                bodyLString = new LString("rivals_game_end_victory_content");
                RivalsHandleAudio.Instance.OnGameEndVictory();
            }
            else
            {
                bodyLString = new LString("rivals_game_end_defeat_content");
                RivalsHandleAudio.Instance.OnGameEndLose();
            }

            OverlaySetup overlaySetup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.RIVALS_BLOCKING, bodyLString,
                titleLString, OnEndGameConfirmClicked, OnEndGameCancelClicked);
            // With the back button off, the dialogue can only be closed by confirm or cancel.
            overlaySetup.EnableBackbutton = false;
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlaySetup);
        }

        /// <summary>
        /// Cancel only hides the dialogue on the next frame and leaves the player in the game,
        /// while confirm exits.
        /// </summary>
        private void OnEndGameCancelClicked()
        {
            AudioResources.Play(FX.ClickCancel);
            OverlayGenerator.Instance.HideCurrentOverlayNextFrame(OverlayLayer.WINDOW, this);
        }

        private void OnEndGameConfirmClicked()
        {
            AudioResources.Play(FX.ClickButton);
            IngameUtils.ExitGame();
        }
    }
}
