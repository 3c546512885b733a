/*
 * Lets the local player pick a target player for the master merchant progress card once that
 * action becomes available. OpenDialog stores the action, its delayed event and the player infos,
 * then activates the MasterMerchant state. Start waits on the event, then either selects the
 * single candidate directly or shows the SelectPlayer screen with all candidates. SelectPlayer
 * writes the chosen id into the action, puts the trade board into its master merchant mode and
 * returns to CyrevioIngame. End hides the screen if one was shown, releases the event and clears
 * the stored action.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.IngameMenu.Screens;
using Cyrevio.Unity.UI.Hud;
using Cyrevio.Unity.UI.Trade;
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
    public class CakMasterMerchantState : BaseState
    {
        /// <summary>
        /// Set together with currentAction in OpenDialog and cleared in End. Start and SelectPlayer
        /// depend on both being set.
        /// </summary>
        protected DelayedControllerEvent delayedCall;
        protected CommonGameActionState currentAction;

        /// <summary>
        /// Computed in OpenDialog from the action and its delayed event, then handed to the
        /// selection screen in Start.
        /// </summary>
        private List<CyrevioGameUtils.PlayerInfo> playerInfos;
        /// <summary>
        /// Non-null only while the selection screen is up. End uses it to decide between hiding the
        /// screen and calling its callback directly.
        /// </summary>
        private SelectPlayerScreen playerSelect;

        public CakMasterMerchantState(string name) : base(name)
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_MasterMerchant), this, OpenDialog);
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

            var playersCount = currentAction.CyrevioGameActionState.AsMasterMerchant.PlayersList.Count;
            if (playersCount == 1)
            {
                // if there's only one player, just select it automatically
                if (onDone != null)
                {
                    // No screen is shown on this path, so no Show call will invoke onDone; it is
                    // called here directly.
                    onDone();
                }
                // Example: PlayersList [3] selects id 3 at once, with no screen.
                SelectPlayer(currentAction.CyrevioGameActionState.AsMasterMerchant.PlayersList[0]);
            }
            else
            {
                // The list holds slot ids, which are mapped to player details for the screen's
                // entries.
                var playerDetails = PlayerCollection.Instance.GetPlayersDetailsFromSlotIds(currentAction.CyrevioGameActionState.AsMasterMerchant.PlayersList);
                var headline = new LString("ingame_progresscard_label_mastermerchant");
                var subHeadline = new LString("ingame_progresscard_mastermerchant_text");

                playerSelect = ScreenManager.Instance.GetScreen<SelectPlayerScreen>("SelectPlayer");
                // SelectPlayer is passed as the callback that receives the chosen player id.
                playerSelect.SetupPlayerSelection(SelectPlayer, playerDetails, playerInfos, headline, subHeadline, null);

                playerSelect.Show(onDone);

                // All player buttons are put into the confirm state after the screen is shown.
                playerSelect.ChangeAllButtonStates(PlayerSelectButtonState.ButtonState_Confirm);
            }
        }

        public override void End(System.Action onDone = null)
        {
            // On the single-candidate path Start never set playerSelect, so the else branch calls
            // End's callback itself.
            if (playerSelect != null)
            {
                playerSelect.Hide(onDone);
                playerSelect = null;
            }

            else if (onDone != null)
            {
                onDone();
            }
            delayedCall.Release(this);
            currentAction = null;
            delayedCall = null;
        }

        protected void OpenDialog(CommonGameActionState action, DelayedControllerEvent delayed)
        {
            delayedCall = delayed;
            currentAction = action;

            playerInfos = CyrevioGameUtils.GetPlayerInfos(action, delayed);

            Statemachine.SetActiveState(CyrevioMenuStates.MasterMerchant.ToString());
        }

        protected void SelectPlayer(int playerId)
        {
            if (currentAction == null)
            {
                // Throws if a selection arrives when no action is stored, that is, before
                // OpenDialog or after End has cleared it.
                throw new UnityException("currentAction is null");
            }
            if (currentAction.CyrevioGameActionState == null)
            {
                throw new UnityException("CyrevioGameAction is null");
            }

            // The action is not played here. The id is stored on it, and the trade board takes
            // over in its master merchant mode.
            currentAction.CyrevioGameActionState.AsMasterMerchant.SelectedPlayer = playerId;

            TradeBoardController.Instance.SetState(TradeboardStateEnum.MasterMerchant);
            Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
        }
    }
}
