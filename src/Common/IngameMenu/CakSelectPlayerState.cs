/*
 * Handles the deserter and spy progress cards by letting the local player choose a target player.
 * Each card's handler stores the action and its delayed event, computes player infos and sets
 * card-specific localized texts, then activates the SelectPlayer state. Start waits on the event
 * and shows the SelectPlayer screen with the selectable players. The screen hands the chosen id to
 * SelectPlayer, which writes it into the action, plays the action and returns to CyrevioIngame.
 * End hides the screen, releases the event and clears the stored action.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.IngameMenu.Screens;
using Cyrevio.Unity.UI.Hud;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;
using UnityEngine;

namespace Common.IngameMenu
{
    public class CakSelectPlayerState : BaseState
    {
        /// <summary>
        /// Both are set by whichever dialog opener ran last and are cleared in End.
        /// </summary>
        protected DelayedControllerEvent delayedCall;
        protected CommonGameActionState currentAction;

        private List<CyrevioGameUtils.PlayerInfo> playerInfos;
        private SelectPlayerScreen playerSelect;
        /// <summary>
        /// Assigned converted LString values by the dialog openers, and read in Start when the
        /// screen is set up.
        /// </summary>
        private string headline = string.Empty;
        private string subHeadline = string.Empty;

        public CakSelectPlayerState(string name) : base(name)
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Deserter), this, OpenDeserterDialog);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Spy), this, OpenSpyDialog);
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
            delayedCall.Wait(this);

            // Both cards take their targets from AsSelectAblePlayers, so Start needs no
            // card-specific branch.
            var playersDetails = PlayerCollection.Instance.GetPlayersDetailsFromSlotIds(currentAction.CyrevioGameActionState.AsSelectAblePlayers.PlayersList);
            playerSelect = ScreenManager.Instance.GetScreen<SelectPlayerScreen>("SelectPlayer");
            // SelectPlayer is the callback that receives the chosen player id.
            playerSelect.SetupPlayerSelection(SelectPlayer, playersDetails, playerInfos, headline, subHeadline, null);

            playerSelect.Show(onDone);

            playerSelect.ChangeAllButtonStates(PlayerSelectButtonState.ButtonState_Confirm);
        }

        public override void End(System.Action onDone = null)
        {
            // End hides playerSelect without a null check, so Start must have shown the screen
            // before End runs.
            playerSelect.Hide(onDone);
            playerSelect = null;

            delayedCall.Release(this);
            currentAction = null;
            delayedCall = null;
        }

        /// <summary>
        /// The deserter and spy openers differ only in their localized texts. Both activate the
        /// SelectPlayer state.
        /// </summary>
        protected void OpenDeserterDialog(CommonGameActionState action, DelayedControllerEvent delayed)
        {
            delayedCall = delayed;
            currentAction = action;

            playerInfos = CyrevioGameUtils.GetPlayerInfos(action, delayed);
            headline = new LString("ingame_progresscard_label_deserter");
            subHeadline = new LString("ingame_progresscard_deserter_selectPlayer");

            Statemachine.SetActiveState(CyrevioMenuStates.SelectPlayer.ToString());
        }

        private void OpenSpyDialog(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            delayedCall = delayedEvent;
            currentAction = action;

            playerInfos = CyrevioGameUtils.GetPlayerInfos(action, delayedEvent);
            headline = new LString("ingame_progresscard_label_spy");
            subHeadline = new LString("ingame_progresscard_spy_selectPlayer");

            Statemachine.SetActiveState(CyrevioMenuStates.SelectPlayer.ToString());
        }

        protected void SelectPlayer(int playerId)
        {
            if (currentAction == null)
            {
                // Throws when no action is stored, that is, before a dialog opener has run or
                // after End has cleared it.
                throw new UnityException("currentAction is null");
            }
            if (currentAction.CyrevioGameActionState == null)
            {
                throw new UnityException("CyrevioGameAction is null");
            }

            currentAction.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer = playerId;
            // The selection takes effect by playing the action before the state returns to the
            // ingame state.
            UnityPlayerController.Instance.PlayAction(currentAction);
            Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
        }
    }
}
