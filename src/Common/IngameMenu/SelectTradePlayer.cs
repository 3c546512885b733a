/*
 * Lets a player pick which opponent to finish a trade with. When the finish-trade action becomes
 * available, SaveAcceptTradeAction stores it along with its delayed event and player info. Start
 * opens the SelectPlayer screen for all opponents with every button pending, and
 * UpdatePlayerSelection switches each button to confirm or decline as offer responses are played.
 * Choosing a player writes its slot id into the stored action and plays it.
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

using UnityEngine;

namespace Common.IngameMenu
{
    public class SelectTradePlayer : BaseState
    {
        protected DelayedControllerEvent delayedCall;
        protected CommonGameActionState confirmAction;
        protected CommonGameActionState cancelAction;

        /// <summary>
        /// Refreshed by both handlers; Start passes whatever was stored last to the screen.
        /// </summary>
        private List<CyrevioGameUtils.PlayerInfo> playerInfos;
        private SelectPlayerScreen playerSelect;

        public SelectTradePlayer(string name): base(name) 
        {
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_HandleOffer), this, UpdatePlayerSelection);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_FinishTrade), this, SaveAcceptTradeAction);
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
            List<PlayerDetails> playerDetailses = PlayerCollection.Instance.GetOpponentPlayerDetails();

            string header = (string)new LString("ingame_trade_headline");
            string description = (string)new LString("ingame_trade_description");

            playerSelect = ScreenManager.Instance.GetScreen<SelectPlayerScreen>("SelectPlayer");
            // SelectPlayer is the continue callback and needs the confirmAction stored by
            // SaveAcceptTradeAction.
            playerSelect.SetupPlayerSelection(SelectPlayer, playerDetailses, playerInfos, header, description);
            playerSelect.Show(onDone);
            playerSelect.ChangeAllButtonStates(PlayerSelectButtonState.ButtonState_Pending);
        }

        public override void End(Action onDone = null)
        {
            playerSelect.Hide(onDone);
            playerSelect = null;
        }

        private void UpdatePlayerSelection(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // playerSelect is non-null only between Start and End, so offer responses played while
            // the screen is closed change nothing.
            if (playerSelect != null)
            {
                bool accept = action.CyrevioGameActionState.AsTradeOffer.AcceptedOffer;
                // Example: an offer played with AcceptedOffer true marks that player's button
                // Confirm; false marks it Decline.
                PlayerSelectButtonState state = accept ? PlayerSelectButtonState.ButtonState_Confirm : PlayerSelectButtonState.ButtonState_Decline;

                playerInfos = CyrevioGameUtils.GetPlayerInfos(action, delayedEvent);
                // PlayerId.Value throws if PlayerId is null; the button is found by the acting
                // player's id.
                playerSelect.UpdatePlayer(action.PlayerId.Value, state);
            }
        }

        private void SaveAcceptTradeAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            playerInfos = CyrevioGameUtils.GetPlayerInfos(action, delayedEvent);

            delayedCall = delayedEvent;
            confirmAction = action;
        }

        protected void SelectPlayer(int slotId)
        {
            // Throws when no finish-trade action has been saved or when it has no game state.
            if (confirmAction == null)
            {
                throw new UnityEngine.UnityException("currentAction is null");
            }

            if (confirmAction.CyrevioGameActionState == null)
            {
                throw new UnityEngine.UnityException("CyrevioGameAction is null");
            }

            confirmAction.CyrevioGameActionState.AsTradeFinish.AcceptedPlayerId = slotId;
            UnityPlayerController.Instance.PlayAction(confirmAction);

            // Cleared after playing, so a second selection before the next SaveAcceptTradeAction
            // throws at the check above.
            delayedCall = null;
            confirmAction = null;
        }
    }
}
