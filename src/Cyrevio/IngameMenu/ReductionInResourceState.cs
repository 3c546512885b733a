using Cyrevio.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.Screens;
using Common.Screens;
using Common.Screens.Overlay;
using System;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;

namespace Cyrevio.IngameMenu {
    /// <summary>
    /// when the seafarer event card changes the event deck, this state will be put on the queue of the state machine
    /// this state will list for the:
    /// Seafarer_ReductionInResources-action and will show the overlay, that informs the users about the new event card.
    /// after that, the state will transition back to the ingame-state
    /// </summary>
    public class ReductionInResourceState : BaseState {

        public ReductionInResourceState(string name)
            : base(name) {
            // The subscription is made when the state is constructed, not in Start, so the overlay
            // can open whenever the action becomes available, even while another state is active.
            RegisterOpenOverlay();
        }

        protected void RegisterOpenOverlay() {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_ReductionInResources), this, OpenOverlay);
        }

        void OpenOverlay(CommonGameActionState action, DelayedControllerEvent delayedEvent) {
            // The action and event arguments are not used; only the state switch matters.
            Statemachine.SetActiveState(Common.IngameMenu.CyrevioMenuStates.ReductionInResources.ToString());
        }

        /// <summary>
        /// The null check covers shutdown, when the controller singleton may already be gone.
        /// </summary>
        public override void Dispose() {
            if (UnityPlayerController.Instance != null) {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }
        public override void Start(Action onDone = null) {

            LString title = new LString("sf_greatCyrevio_reductionInResources_headline");
            LString description = new LString("sf_greatCyrevio_reductionInResources_description");
            // onDone goes to the overlay; its end action returns the state machine to the ingame
            // state.
            OverlaySetup setup = OverlaySetup.CreateWithEndAction(OverlayType.INGAME_NONBLOCKING, description, title, onDone, GotoIngameState);

            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup, false);
        }

        private void GotoIngameState() {
            Statemachine.SetActiveState(Common.IngameMenu.CyrevioMenuStates.CyrevioIngame.ToString());
        }

        public override void End(Action onDone = null) {
            if (onDone != null) {
                onDone();
            }
        }

        public override void Update() {

        }
    }
}
