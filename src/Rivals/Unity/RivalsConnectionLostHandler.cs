/*
 * Rivals version of the disconnect overlay. It overrides OnPlayerDetailsChanged and resumes
 * through its own ConfirmAction instead of the base HideOverlay. The overlay uses a confirm/cancel
 * setup with the back button disabled. ConfirmAction plays a click sound, hides window overlays,
 * resumes play, re-enables the HUD and clears isShowingOverlay right away rather than in a hide
 * callback.
 */
using Common.IngameMenu.Handlers;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Audio;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Rivals.Unity
{
    public class RivalsConnectionLostHandler : ConnectionLostHandler
    {
        protected override void OnPlayerDetailsChanged()
        {
            bool somebodyIsNotInGame = !PlayerCollection.Instance.AreAllPlayersInGame;
            if (somebodyIsNotInGame && !currentlyDisconnected)
            {
                currentlyDisconnected = true;
                UnityPlayerController.Instance.Pause();
                IngameHudController.Instance.SetHudInteractable(false);

                LString header = new LString("network_disconnected_header");
                string message = CommonNetworking.Instance.Connection.IsConnected ? new LString("network_disconnected_others_text") : new LString("network_disconnected_self_text");

                // isShowingOverlay is shared with the base class. If an overlay is already up,
                // play still pauses but no second overlay is queued.
                if (!isShowingOverlay)
                {
                    var setup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.INGAME_DISCONNECT, message, header, ConfirmAction);
                    setup.ButtonNaming = ButtonNaming.OK_CANCEL;
                    setup.EnableBackbutton = false;

                    OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
                    isShowingOverlay = true;
                }
            }
            else if (!somebodyIsNotInGame && currentlyDisconnected)
            {
                ConfirmAction();
                currentlyDisconnected = false;
            }
        }

        private void ConfirmAction()
        {
            AudioResources.Play(FX.ClickButton);

            // Overlays are hidden only when the player controller exists. The flag is cleared
            // either way.
            if (UnityPlayerController.Instance != null)
            {
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
                UnityPlayerController.Instance.ContinueAfterPause();
            }

            if (IngameHudController.Instance != null)
            {
                IngameHudController.Instance.SetHudInteractable(true);
            }
            isShowingOverlay = false;
        }
    }
}
