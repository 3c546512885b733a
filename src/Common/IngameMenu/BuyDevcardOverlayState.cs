/*
 * Shows a blocking overlay to confirm buying a development card. On confirm, it plays the buy
 * action that the player controller last reported as available. The constructor subscribes to that
 * action's availability so currentAction follows it: set when the action becomes available,
 * cleared when it stops being available. Start enqueues the overlay with PurchaseConfirmed and
 * QuitDialog as its buttons. Both end by switching the state machine back to the ingame state, and
 * End hides the window-layer overlays owned by this state.
 */
using Common.GameLogic.Model;
using UnityEngine;
using UnityGameBase.Core.Utils;
using Common.Screens;
using Common.Screens.Overlay;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using UnityGameBase.Core.Globalization;

namespace Common.IngameMenu
{
    public class BuyDevcardOverlayState : BaseState
    {
        /// <summary>
        /// Latest available buy action, or null while it is not available. PurchaseConfirmed plays
        /// whatever is held here.
        /// </summary>
        protected CommonGameActionState currentAction;
        protected DelayedControllerEvent delayedCall;

        /// <summary>
        /// The constructor sets this, so it always holds the most recently constructed instance.
        /// </summary>
        public static BuyDevcardOverlayState Instance { get; private set; }

        /// <summary>
        /// PurchaseConfirmed invokes this, if anything is attached, before the action is played.
        /// </summary>
        public System.Action ConfirmActionPlayed;

        public BuyDevcardOverlayState(string name): base(name)
        {
            Instance = this;
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_BuyDevelopmentCard), this, SetDevCardBuyable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_BuyDevelopmentCard), this, ResetDevCardBuyable);
        }

        /// <summary>
        /// Drops the availability subscriptions made in the constructor. This is skipped when the
        /// controller instance no longer exists.
        /// </summary>
        public override void Dispose()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        public override void Start(System.Action onDone = null)
        {
            ShowBuyDevCardOverlay(this, PurchaseConfirmed, QuitDialog, onDone);
        }

        /// <summary>
        /// Static so other code can show the same headline, text and blocking window overlay with
        /// its own callbacks. The creator is passed to the overlay generator as the owner of the
        /// overlay.
        /// </summary>
        public static void ShowBuyDevCardOverlay(object creator, System.Action confirm, System.Action cancel, System.Action onDone = null)
        {
            string headline = new LString("CyrevioBuyDevcardOverlayHeadline");
            string description = new LString("CyrevioBuyDevcardOverlayText");
            OverlaySetup setup = OverlaySetup.CreateWithOrientation(OverlayType.INGAME_BLOCKING, description, headline, confirm, cancel, onDone);
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, creator, setup);
        }

        public override void End(System.Action onDone = null)
        {
            // Passes this as owner, which matches the creator that Start passes when enqueuing.
            OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, onDone);
        }

        public override void Update()
        {

        }


        public override bool IsTransitionAllowed(BaseState target)
        {
            return base.IsTransitionAllowed(target);
        }

        private void QuitDialog()
        {
            Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
        }

        /// <summary>
        /// The listener runs first, then the held action is sent to the controller, and only then
        /// does the dialog close.
        /// </summary>
        private void PurchaseConfirmed()
        {
            if(this.ConfirmActionPlayed != null)
            {
                this.ConfirmActionPlayed();
            }
            UnityPlayerController.Instance.PlayAction(this.currentAction);
            QuitDialog();
        }

        private void SetDevCardBuyable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            currentAction = action;
        }

        private void ResetDevCardBuyable(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            currentAction = null;
        }
    }
}
