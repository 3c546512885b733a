/*
 * Shows the merchant fleet overlay when the merchant fleet progress card action becomes available,
 * and holds the controller's delayed event until the player confirms. OpenDiceDialog stores the
 * event and action state, then activates this state. Start waits on the event and wires the screen
 * callbacks, so it needs OpenDiceDialog to have run first. A resource pick is written into the
 * action state, and ConfirmSelection plays the action and switches back to the ingame state. End
 * releases the event and clears both stored fields.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.Screens;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity;
using System;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;
using Cyrevio.IngameMenu.Screens;

namespace Common.IngameMenu {
    /// <summary>
    /// ingame state to invoke the merchantFleetOverlay
    /// </summary>
    public class MerchantFleetOverlayState : BaseState {

        /// <summary>
        /// Set by OpenDiceDialog before this state is activated and cleared in End, so it is null
        /// whenever the state is inactive.
        /// </summary>
        DelayedControllerEvent delayedEvent;

        CommonGameActionState actionState;

        MerchantFleetOverlayScreen screen;



        public MerchantFleetOverlayState(string name)
            : base(name) {

            screen = ScreenManager.Instance.GetScreen<MerchantFleetOverlayScreen>("MerchantFleetOverlayScreen");

            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_MerchantFleet), this, OpenDiceDialog);
        }

        public override void Dispose() {
            if (UnityPlayerController.Instance != null) {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        public override void Update() {

        }

        public override void Start(Action onDone) {
            // Registers this state as holding the event; End calls Release on it.
            delayedEvent.Wait(this);

            screen.onSelectedResource = SelectedResourceCard;
            screen.onConfirm = ConfirmSelection;
            
            screen.Show(onDone);
        }

        public override void End(Action onDone) {
            delayedEvent.Release(this);
            delayedEvent = null;
            actionState = null;

            screen.Hide(onDone);
		}

        void OpenDiceDialog(CommonGameActionState state, DelayedControllerEvent delayedEvent) {
            this.delayedEvent = delayedEvent;
            this.actionState = state;
            Statemachine.SetActiveState(CyrevioMenuStates.MerchantFleetOverlay.ToString());
        }

        void SelectedResourceCard(CardBundleModel cardBundle) {
            // Each call overwrites the choice, so only the last pick before confirming is played.
            actionState.CyrevioGameActionState.AsMerchantFleet.SelectedResource = cardBundle;
        }

        void ConfirmSelection() {
            // Plays the stored action state with the chosen resource already set on it.
            UnityPlayerController.Instance.PlayAction(actionState);
            Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
        }
    }
}
