/*
 * Lets a player pick whom to rob when either the base select-player-to-rob action or the seafarer
 * robber/pirate select-player action becomes available. Unless the turn timer has run out,
 * OpenDialog stores the action, the delayed event and per-player info, then activates this state.
 * Start holds the delayed event and either auto-selects when exactly one player is selectable or
 * shows the SelectPlayer screen. Both paths end in SelectPlayerShowBadge, which writes the choice,
 * returns to the ingame state and plays the action unless it was already played for the local
 * player. It then shows a robber badge with the robbed player's name.
 */
using System;
using System.Collections.Generic;

using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;

using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.GameLogic.Model;
using Cyrevio.IngameMenu.Screens;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.Net;
using Cyrevio.Unity.UI.Hud;
using Common.Unity.UI;
using UnityEngine;
using Cyrevio.Unity.Components;
using Common.IngameMenu.ViewControllers;
using Common.Unity.Utilities;

namespace Common.IngameMenu
{
    public class SelectRobPlayerState : BaseState
    {
        protected DelayedControllerEvent delayedCall;
        protected CommonGameActionState currentAction;
        /// <summary>
        /// Computed in OpenDialog from the action and its delayed event, then passed to the
        /// selection screen.
        /// </summary>
        private List<CyrevioGameUtils.PlayerInfo> playerInfos;

        private SelectPlayerScreen playerSelect;
        /// <summary>
        /// Reset to false when a dialog opens, and set by CloseWhileTurnTimer once the same action
        /// has been played for the local player, so SelectPlayerShowBadge does not play it a second
        /// time.
        /// </summary>
        private bool playerWasSelected;

        public SelectRobPlayerState(string name): base(name) 
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_SelectPlayerToRob), this, OpenDialog);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_RobberPirat_SelectPlayer), this, OpenDialog);

            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_SelectPlayerToRob), this, CloseWhileTurnTimer);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_RobberPirat_SelectPlayer), this, CloseWhileTurnTimer);
        }

        public override void Dispose()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        public override void Update()
        {
        }

        public override void Start(Action onDone = null)
        {
            delayedCall.Wait(this);
            
            int visiblePlayers = currentAction.CyrevioGameActionState.AsSelectAblePlayers.PlayersList.Count;
            // With one candidate there is nothing to choose: onDone runs at once and that player
            // is selected directly. Zero candidates take the screen path with an empty list.
            if (visiblePlayers == 1)
            {
                if (onDone != null)
                    onDone();
                int firstPlayer = currentAction.CyrevioGameActionState.AsSelectAblePlayers.PlayersList[0];
                SelectPlayerShowBadge(firstPlayer);
            }
            else
            {
                // PlayersList holds slot ids, which are converted here into details for the
                // buttons.
                List<PlayerDetails> playerDetailses = PlayerCollection.Instance.GetPlayersDetailsFromSlotIds(currentAction.CyrevioGameActionState.AsSelectAblePlayers.PlayersList);

                LString header = new LString("ingame_robber_choosePlayer_headline");
                LString description = new LString("ingame_robber_choosePlayer");

                Action<int> onContinue = (idx) => SelectPlayerShowBadge(idx);

                playerSelect = ScreenManager.Instance.GetScreen<SelectPlayerScreen>("SelectPlayer");
                playerSelect.SetupPlayerSelection(onContinue, playerDetailses, playerInfos, (string)header, (string)description);
                playerSelect.Show(onDone);
                playerSelect.ChangeAllButtonStates(PlayerSelectButtonState.ButtonState_Confirm);
            }
        }

        void SelectPlayerShowBadge(int playerId)
        {
            // Both checks throw rather than continue, because the selection is written into
            // currentAction's game state.
            if (currentAction == null)
            {
                throw new UnityException("currentAction is null");
            }

            if (currentAction.CyrevioGameActionState == null)
            {
                throw new UnityException("CyrevioGameAction is null");
            }

            currentAction.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer = playerId;

            // The switch to the ingame state comes first; the action is then played only if
            // CloseWhileTurnTimer has not flagged it as already played.
            Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
            if (!playerWasSelected)
            {
                UnityPlayerController.Instance.PlayAction(currentAction);
            }

            LString header = new LString("ingame_robber_robPlayer_headline");
            // SelectedPlayer was set just above, so GetValueOrDefault returns playerId. That id
            // indexes CommonPlayerStates of the delayed event's game state to get the
            // communication id used for the name lookup.
            int robPlayer = currentAction.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer.GetValueOrDefault();
            string playerName = PlayerCollection.Instance.GetNameById(delayedCall.GameState.CommonPlayerStates[robPlayer].CommunicationId);
            MonoBehaviourSingleton<BadgeGenerator>.Instance.ShowBadge(BadgeConfiguration.ConfigType.Robber, (string)header, playerName);

            // Cleared only now, because delayedCall is still needed for the name lookup above.
            currentAction = null;
            delayedCall = null;
        }

        public override void End(Action onDone = null)
        {
            // When the screen was shown, hiding it completes onDone; on the single-candidate path
            // no screen exists, so onDone is called directly.
            if (playerSelect != null)
            {
                playerSelect.Hide(onDone);
                playerSelect = null;
            }
            else if (onDone != null)
            {
                onDone();
            }

            // Releases the hold taken in Start with the same key.
            delayedCall.Release(this);
        }

        protected void OpenDialog(CommonGameActionState action, DelayedControllerEvent delayed)
        {
            // Once the turn timer is up, no dialog opens and the stored fields keep their earlier
            // values.
            if (!TurnTimer.Instance.IsTimeUp)
            {
                delayedCall = delayed;
                currentAction = action;
                playerWasSelected = false;
                playerInfos = CyrevioGameUtils.GetPlayerInfos(action, delayed);

                Statemachine.SetActiveState(CyrevioMenuStates.SelectRobPlayer.ToString());
            }
        }

        protected void CloseWhileTurnTimer(CommonGameActionState action, DelayedControllerEvent delayed)
        {
            // Only marks the action as played; the dialog is not closed here.
            playerWasSelected = true;
        }

        protected void SelectPlayer(int playerId)
        {
        }
    }
}
