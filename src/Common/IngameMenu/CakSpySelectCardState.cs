/*
 * Responds when a Cak_Spy_SelectCard action becomes available by storing it with its delayed event
 * and activating the StealProgressCard state. Start waits on the event but shows no screen. It
 * calls onDone and switches straight back to CyrevioIngame. End hides the window-layer overlays
 * held for this state, releases the event and clears the stored fields.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu
{
    public class CakSpySelectCardState : BaseState
    {
        protected DelayedControllerEvent delayedCall;
        protected CommonGameActionState currentAction;

        public CakSpySelectCardState(string name) : base(name)
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Spy_SelectCard), this, OpenSpyDialog);
        }

        public override void Dispose()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        public override void Update() { }

        public override void Start(System.Action onDone = null)
        {

            // Wait is called even though no screen follows, so it stays paired with the Release in
            // End.
            delayedCall.Wait(this);

            // currently don't show a screen for selecting his progress card.
            if (onDone != null)
            {
                onDone();
            }
            // The state is left right after its Wait, so the Wait and Release pair spans only this
            // immediate exit.
            Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());

        }

        public override void End(System.Action onDone = null)
        {
            // onDone goes to HideOverlays rather than being called directly here.
            OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, onDone);

            delayedCall.Release(this);

            currentAction = null;
            delayedCall = null;
        }

        private void OpenSpyDialog(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Stored before the state switch, because Start waits on this event.
            delayedCall = delayedEvent;
            currentAction = action;
            Statemachine.SetActiveState(CyrevioMenuStates.StealProgressCard.ToString());
        }
    }
}
