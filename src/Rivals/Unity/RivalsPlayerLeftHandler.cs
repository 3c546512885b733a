/*
 * Extends PlayerLeftHandler for Rivals. When the server declares the game won or a player is
 * kicked, it pauses the game, locks the HUD and shows a blocking overlay saying a player left.
 * Confirming resumes the controller, unlocks the HUD and ends the game with the local player as
 * winner through RivalsGameEndHandler. Both paths return early when AlreadyExitingGame reports
 * that an exit is under way. Start and OnDestroy add the server-win subscription on top of the
 * base subscriptions.
 */
using System;
using Common.GameLogic.Unity;
using Common.IngameMenu.Handlers;
using Common.Net;
using Common.Net.PlayerStatistics;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Audio;
using Common.Unity.UI;
using UnityGameBase.Core.Globalization;

namespace Rivals.Unity
{
    public class RivalsPlayerLeftHandler : PlayerLeftHandler
    {
        protected override void Start()
        {
            base.Start();
            CommonNetworking.Instance.GameSparksListener.GameWonByServer += OnGameWonByServer;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            CommonNetworking.Instance.GameSparksListener.GameWonByServer -= OnGameWonByServer;
        }

        private void OnGameWonByServer(ServerStatistics.StatsForPlayer obj)
        {
            if (AlreadyExitingGame())
            {
                return;
            }

            UnityPlayerController.Instance.Pause();
            IngameHudController.Instance.SetHudInteractable(false);

            string errorString = new LString("rivals_player_left_message_header");
            string messageString = new LString("rivals_player_left_message_text");

            // Only a confirm action is passed, and the back button is disabled below, so
            // confirming is how the pause is lifted.
            OverlaySetup overlay = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.RIVALS_BLOCKING, messageString, errorString, ConfirmAction, null);
            overlay.ButtonNaming = ButtonNaming.OK_CANCEL;
            overlay.EnableBackbutton = false;

            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlay);
        }

        protected override void OnPlayerWasKicked(string playerId)
        {
            if (AlreadyExitingGame())
            {
                return;
            }

            UnityPlayerController.Instance.Pause();
            IngameHudController.Instance.SetHudInteractable(false);

            string errorString = new LString("rivals_player_left_message_header");
            string messageString = new LString("rivals_player_left_message_text");

            OverlaySetup overlay = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.RIVALS_BLOCKING, messageString, errorString, ConfirmAction, null);
            overlay.ButtonNaming = ButtonNaming.OK_CANCEL;
            overlay.EnableBackbutton = false;

            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlay);
        }

        private void ConfirmAction()
        {
            AudioResources.Play(FX.ClickButton);
            // The controller and the HUD are checked separately because either may already be gone
            // when confirm is clicked. Hiding the overlay is tied to the controller check.
            if (UnityPlayerController.Instance != null)
            {
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
                UnityPlayerController.Instance.ContinueAfterPause();
            }

            if (IngameHudController.Instance != null)
            {
                IngameHudController.Instance.SetHudInteractable(true);
            }

            int localIndex = CommonNetworking.Instance.LocalPlayer.Details.Index;
            // Passing the local player's own index makes EndGame take the victory branch.
            // hasEndedViaAction stays false, so no game-finished analytics is sent.
            RivalsGameEndHandler.Instance.EndGame(localIndex);
        }
    }
}
