/*
 * Shows a harbor master badge for the player named in a played Base_CheckHarborMaster action, but
 * only when the action's harbor master data asks for an overlay. The handler looks up that
 * player's name, stores the delayed event and activates the ReceivedHarborMaster state. Start
 * waits on the event and shows the badge. The badge's completion calls onDone and returns to
 * CyrevioIngame. End releases the event and hides window-layer overlays held for this state,
 * passing its callback on.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Screens;
using Common.Unity.Utilities;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.Utils;

namespace Common.IngameMenu
{
    public class CyrevioHarborMasterOverlayState : BaseState
    {
        private const int NO_PLAYER = -1;
        /// <summary>
        /// Set in OnHarborMaster. Start waits on it and End releases it.
        /// </summary>
        protected DelayedControllerEvent delayedCall;

        private string playerName;

        public CyrevioHarborMasterOverlayState(string name) : base(name)
        {
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_CheckHarborMaster), this, OnHarborMaster);
        }

        public override void Start(System.Action onDone = null)
        {
            delayedCall.Wait(this);
            var headline = new LString("ingame_harborMaster_headline");

            System.Action doneAction = () =>
            {
                // Runs when the badge completes: first the optional callback, then the return to
                // the ingame state.
                if (onDone != null) onDone();
                Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
            };

            BadgeGenerator.Instance.ShowBadge(BadgeConfiguration.ConfigType.HarbourMaster, headline, playerName, doneAction);

        }

        public override void End(System.Action onDone = null)
        {
            delayedCall.Release(this);
            // End's callback is passed to HideOverlays instead of being called directly.
            OverlayGenerator.Instance.HideOverlays(Common.Screens.Overlay.OverlayLayer.WINDOW, this, onDone);
            // Clear vars
            delayedCall = null;
        }

        public override void Update() { }

        public override void Dispose()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void OnHarborMaster(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Any player can trigger this badge, not only the local one. Actions that need no
            // overlay change nothing, so the stored name and event keep their previous values.
            if (action.CyrevioGameActionState.AsHarborMaster.NeedToShowOverlay)
            {
                var playerIndex = action.PlayerId.GetValueOrDefault(NO_PLAYER);
                playerName = PlayerCollection.Instance.PlayersInCurrentGame[playerIndex].Name;
                // Stored before the state switch, because Start waits on this event.
                delayedCall = delayedEvent;
                Statemachine.SetActiveState(CyrevioMenuStates.ReceivedHarborMaster.ToString());
            }
        }
    }
}
