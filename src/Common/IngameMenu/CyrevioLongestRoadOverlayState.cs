/*
 * Shows a longest road badge and plays a sound for the player named in a played
 * Base_CheckLongestRoad action when its data asks for an overlay. OnLongestRoad records that
 * player's name and the delayed event, then activates ReceiveLongestRoad. Start waits on the
 * event, shows the badge and starts the sound. The badge's completion calls onDone and returns to
 * CyrevioIngame. End releases the event, invokes its callback and clears the event.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Unity.Audio;
using Common.Unity.Utilities;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.Utils;

namespace Common.IngameMenu
{
    public class CyrevioLongestRoadOverlayState : BaseState
    {
        private const int NO_PLAYER = -1;
        /// <summary>
        /// Start waits on this event and End releases it, so it must be set by OnLongestRoad before
        /// the state becomes active.
        /// </summary>
        protected DelayedControllerEvent delayedCall;

        private string playerName = string.Empty;

        public CyrevioLongestRoadOverlayState(string name) : base(name)
        {
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_CheckLongestRoad), this, OnLongestRoad);
        }

        public override void Start(System.Action onDone = null)
        {
            delayedCall.Wait(this);
            var headline = new LString("ingame_longestRoad_headline");

			System.Action doneAction = () =>
			{
                // The optional callback runs before the state machine returns to the ingame state.
                if (onDone != null)
                {
                    onDone();
                }
				Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
			};

			BadgeGenerator.Instance.ShowBadge(BadgeConfiguration.ConfigType.LongestRoad, headline, playerName, doneAction);
            // The sound starts after ShowBadge returns and plays alongside the badge.
            AudioResources.Play(FX.LongestRoad);
        }

        public override void End(System.Action onDone = null)
        {
            // Released before the callback runs. No overlays are hidden in this state.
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

        private void OnLongestRoad(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Fires for any player's action. Actions without the overlay flag leave the stored
            // name and event unchanged.
            if (action.CyrevioGameActionState.AsLongestRoad.NeedToShowOverlay)
            {
                var playerIndex = action.PlayerId.GetValueOrDefault(NO_PLAYER);
                playerName = PlayerCollection.Instance.PlayersInCurrentGame[playerIndex].Name;
                // Stored before the state switch, because Start depends on it.
                delayedCall = delayedEvent;
                Statemachine.SetActiveState(CyrevioMenuStates.ReceiveLongestRoad.ToString());
            }
        }
    }
}
