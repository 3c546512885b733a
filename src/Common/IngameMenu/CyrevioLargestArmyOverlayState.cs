/*
 * Shows a largest army badge for the player named in a played Base_CheckLargestArmy action
 * whenever its data asks for an overlay. OnLargestArmy stores that player's name and the delayed
 * event, then activates GatheredLargestArmy. Start waits on the event and shows the badge. The
 * badge's completion calls onDone and goes back to CyrevioIngame. End releases the event, calls
 * its own callback and clears the event.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Unity.Utilities;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.Globalization;
using Common.GameLogic.Controllers;

namespace Common.IngameMenu
{
    public class CyrevioLargestArmyOverlayState : BaseState
    {
        private const int NO_PLAYER = -1;
        /// <summary>
        /// Start waits on this event and End releases it, so it must be set by OnLargestArmy before
        /// the state becomes active.
        /// </summary>
        protected DelayedControllerEvent delayedCall;

        private string playerName = string.Empty;

        public CyrevioLargestArmyOverlayState(string name) : base(name)
        {
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_CheckLargestArmy), this, OnLargestArmy);
        }

        public override void Start(System.Action onDone = null)
        {
            delayedCall.Wait(this);
            var headline = new LString("ingame_largestArmy_headline");

            System.Action doneAction = () =>
            {
                // The optional callback runs before the state machine returns to the ingame state.
                if (onDone != null)
                {
                    onDone();
                }
                Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
            };

            BadgeGenerator.Instance.ShowBadge(BadgeConfiguration.ConfigType.LargestArmy, headline, playerName, doneAction);
        }

        public override void End(System.Action onDone = null)
        {
            // No overlays are hidden here. The callback is called directly after the release.
            delayedCall.Release(this);
            if (onDone != null)
            {
                onDone();
            }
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

        private void OnLargestArmy(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Fires for any player's action. Actions without the overlay flag leave the name and
            // event unchanged.
            if (action.CyrevioGameActionState.AsLargestArmy.NeedToShowOverlay)
            {
                var playerIndex = action.PlayerId.GetValueOrDefault(NO_PLAYER);
                playerName = PlayerCollection.Instance.PlayersInCurrentGame[playerIndex].Name;
                // Stored before the state switch, because Start depends on it.
                delayedCall = delayedEvent;
                Statemachine.SetActiveState(CyrevioMenuStates.GatheredLargestArmy.ToString());
            }
        }
    }
}
