/*
 * Runs the player-choice step of the commercial harbor progress card. When the controller reports
 * the action as available, OpenDialog caches the action, the player's resources and per-player
 * info, then switches to the CommercialHarbor menu state. If the action lists no players, Start
 * shows a blocking notice. Otherwise it opens the shared player selection screen with SelectPlayer
 * and OnCancel as callbacks. Each exit path switches back to the ingame state, and End hides
 * whichever UI Start opened and clears currentAction.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.IngameMenu.Screens;
using Cyrevio.Unity.UI.Hud;
using Cyrevio.Unity.UI.Trade;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Screens.Overlay;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;
using Common.Screens;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GameLogic.Model.Advanced;

namespace Common.IngameMenu
{
    public class CakCommercialHarborState : BaseState
    {

        /// <summary>
        /// Action received in OpenDialog. Start, SelectPlayer, OnCancel and CloseDialog all read
        /// it, so they need OpenDialog to have run first.
        /// </summary>
        protected CommonGameActionState currentAction;
        protected CommonGameActionState cancelAction;
        protected CardBundleModel playerResourcen;
        /// <summary>
        /// Filled in OpenDialog and handed to the selection screen. The screen looks up victory
        /// points and card counts for each listed player here.
        /// </summary>
        List<CyrevioGameUtils.PlayerInfo> playerInfos;
        /// <summary>
        /// Non-null only while the selection screen is in use. End uses this to decide whether to
        /// hide the screen or the overlay.
        /// </summary>
        SelectPlayerScreen playerSelect;

        public CakCommercialHarborState(string name)
            : base(name)
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(Cyrevio.GameLogic.Model.CyrevioGameActionId.Cak_PlayProgressCard_CommercialHarbor), this, OpenDialog);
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

        public override void Start(System.Action onDone = null)
        {
            var listSize = currentAction.CyrevioGameActionState.AsCommercialHarbor.PlayersList.Count;
            // Example: an empty PlayersList shows the notice whose only button is CloseDialog, so
            // the action is still played, unchanged.
            if (listSize == 0)
            {
                string headline = new LString("ingame_progresscard_label_commercialharbor");
                string description = new LString("ingame_progresscard_commercialHarbor_noPlayer_text");
                OverlaySetup setup = OverlaySetup.CreateWithOrientation(OverlayType.INGAME_BLOCKING, description, headline, CloseDialog, null, onDone);
                OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
            }
            else
            {
                List<PlayerDetails> players = PlayerCollection.Instance.GetPlayersDetailsFromSlotIds(currentAction.CyrevioGameActionState.AsCommercialHarbor.PlayersList);
                string headline = new LString("ingame_progresscard_label_commercialharbor");
                string description = new LString("ingame_progresscard_commercialHarbor_text");
                playerSelect = ScreenManager.Instance.GetScreen<SelectPlayerScreen>("SelectPlayer");
                playerSelect.SetupPlayerSelection(SelectPlayer, players, playerInfos, headline, description, OnCancel);
                playerSelect.Show(onDone);
                // Puts every listed player's button into the confirm state, which is also the only
                // state that leaves it interactable.
                playerSelect.ChangeAllButtonStates(PlayerSelectButtonState.ButtonState_Confirm);
            }
        }

        public override void End(System.Action onDone = null)
        {
            if (playerSelect != null)
            {
                playerSelect.Hide(onDone);
                playerSelect = null;
            }
            else
            {

                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, onDone);
            }
            // Cleared on every exit, so SelectPlayer and OnCancel throw until OpenDialog runs
            // again.
            currentAction = null;
        }

        protected void OpenDialog(CommonGameActionState action, DelayedControllerEvent delayed)
        {
            currentAction = action;
            // Read from the delayed event at the moment the action becomes available.
            playerResourcen = delayed.CyrevioPlayerState.Inventory.Resources;
            playerInfos = CyrevioGameUtils.GetPlayerInfos(action, delayed);
            Statemachine.SetActiveState(CyrevioMenuStates.CommercialHarbor.ToString());
        }

        /// <summary>
        /// Used only by the no-player notice. It plays the action exactly as received, then returns
        /// to the ingame state.
        /// </summary>
        private void CloseDialog()
        {
            UnityPlayerController.Instance.PlayAction(this.currentAction);
            Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
        }


        /// <summary>
        /// Receives the chosen player's index from the selection screen. It records the choice on
        /// the action and switches the trade board to its commercial harbor state instead of
        /// playing the action here.
        /// </summary>
        protected void SelectPlayer(int playerId)
        {
            if (currentAction == null)
            {
                throw new UnityException("currentAction is null");
            }
            if (currentAction.CyrevioGameActionState == null)
            {
                throw new UnityException("CyrevioGameAction is null");
            }

            currentAction.CyrevioGameActionState.AsCommercialHarbor.ChoosenPlayer = playerId;
            TradeBoardController.Instance.SetState(TradeboardStateEnum.CommercialHarbor);
            Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
        }

        /// <summary>
        /// Cancelling marks the action as skipped, plays it at once, and then returns to the ingame
        /// state.
        /// </summary>
        protected void OnCancel()
        {
            if (currentAction == null)
            {
                throw new UnityException("currentAction is null");
            }
            if (currentAction.CyrevioGameActionState == null)
            {
                throw new UnityException("CyrevioGameAction is null");
            }

            currentAction.CyrevioGameActionState.AsCommercialHarbor.Skip = true;
            UnityPlayerController.Instance.PlayAction(this.currentAction);
            Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
        }
    }
}
