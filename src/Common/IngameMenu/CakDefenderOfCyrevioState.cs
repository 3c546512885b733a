/*
 * Shows a badge with the local player's name when a played Cak_BarbariansDefenderOfCyrevio action
 * names that player. The constructor subscribes ShowDefenderDialog to that action. The handler
 * stores the player's name and the action's delayed controller event, then activates the
 * ReceivedDefenderOfCyrevio state. Start waits on that event, shows the badge and plays a sound.
 * When the badge completes, it returns to CyrevioIngame, and End releases the event and clears it.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Unity.Audio;
using Common.Unity.Utilities;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.Utils;
using Common.Net;

namespace Common.IngameMenu
{
    public class CakDefenderOfCyrevioState : BaseState
    {
        /// <summary>
        /// Fallback player id used when the action carries no player id.
        /// </summary>
        private const int NO_PLAYER = -1;
        /// <summary>
        /// Set by ShowDefenderDialog. Start calls Wait on it and End calls Release on it, so the
        /// badge display is bracketed by this pair on the same event.
        /// </summary>
        protected DelayedControllerEvent delayedCall;

        private string playerName;

        public CakDefenderOfCyrevioState(string name) : base(name)
        {
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BarbariansDefenderOfCyrevio), this, ShowDefenderDialog);
        }

        public override void Start(System.Action onDone = null)
        {
            delayedCall.Wait(this);
            var headline = new LString("cak_barbar_defender_of_cyrevio_headline");

            System.Action doneAction = () =>
            {
                // The caller's completion callback runs first, then the state machine is switched
                // back to the ingame state.
                onDone();
                Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
            };

            BadgeGenerator.Instance.ShowBadge(BadgeConfiguration.ConfigType.SaviourOfCyrevio, headline, playerName, doneAction);
            AudioResources.Play(FX.OnBarbarianWinMultiple);
        }

        public override void End(System.Action onDone = null)
        {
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

        private void ShowDefenderDialog(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Only the local player gets the badge. Example: PlayerId 2 with local index 2
            // activates the badge state, while PlayerId 1 leaves everything unchanged.
            if (action.PlayerId.GetValueOrDefault(NO_PLAYER) == CommonNetworking.Instance.LocalPlayer.Details.Index)
            {
                var playerIndex = action.PlayerId.GetValueOrDefault(NO_PLAYER);
                playerName = PlayerCollection.Instance.PlayersInCurrentGame[playerIndex].Name;
                // Stored before the state is activated, because Start waits on it and End releases
                // it.
                delayedCall = delayedEvent;
                Statemachine.SetActiveState(CyrevioMenuStates.ReceivedDefenderOfCyrevio.ToString());
            }
        }
    }
}
