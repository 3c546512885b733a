/*
 * Shows a trade offer made by the active player to the local player and lets them accept or
 * decline it. OnOfferAvailable either answers the offer at once by playing it back unchanged, or
 * stores it, builds the board from it and opens the board on desktop or when one side of the offer
 * is empty. Only such wildcard offers hook the card-touch handler, so the player can edit only
 * those offers. OK writes the current selection into the offer and marks it accepted before
 * playing it, while cancel plays it as received. Handling, cancelling or finishing the trade runs
 * Cleanup, which drops the offer and board and closes the trade UI.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI.Buttons;
using Cyrevio.Unity.UI.Hud;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Unity.Utilities;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.UI.Trade
{
    public class OfferBoardState : TradeBoardState
    {
        /// <summary>
        /// Offer currently on the board; set when the board is built and null again after Cleanup.
        /// </summary>
        private CommonGameActionState offerAction;
        /// <summary>
        /// True when one side of the offer was empty on arrival. It decides both whether the board
        /// is forced open and whether card touches are handled, and must keep its value from Enter
        /// to Exit so the touch subscription is removed.
        /// </summary>
        private bool isWildcard = false;
        /// <summary>
        /// Active player's slot when the offer arrived, used for the description name and the
        /// opponent colour.
        /// </summary>
        private int tradeWithPlayerIdx = 0;

        public OfferBoardState(TradeBoardController c)
            : base(c)
        {
        }

        public override bool MobileEnableBlockTrade
        {
            get
            {
                return true;
            }
        }

        public override bool MobileShowTradeTypePanel
        {
            get
            {
                return false;
            }
        }

        public override TradeboardStateEnum BoardState
        {
            get
            {
                return TradeboardStateEnum.Offer;
            }
        }

        public override string Title
        {
            get
            {
                return (string)new LString("ingame_trade_headline");
            }
        }

        // Register listeners
        protected override void RegisterInGamelogic()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_HandleOffer), this, OnOfferAvailable);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_HandleOffer), this, OnHandleOffer);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_CancelTrade), this, CloseBoard);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_FinishTrade), this, CloseBoard);
        }

        /// <summary>
        /// No resource may be both given and wanted: the player side changes only for resources not
        /// wanted, and the opponent side only for resources not given. Locked resources cannot be
        /// taken out of a selection, so a side filled in by the offering player stays as offered.
        /// </summary>
        public override void TouchHandler_CardSelected(CyrevioGameCardComponent gameCard, SelectedCardType cardType)
        {
            if ((gameCard.Greyedout == true))
            {
                return;
            }

            ResourceIndex resourceIndex = TradeBoard.GetResourceIndex(gameCard);

            // In the tutorial only the cards it allows for the current step react.
            if (MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning)         
            {
                if( !MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTradeboadCardSelectable(cardType, resourceIndex))
                {
                    return;
                }
            }

            if (cardType == SelectedCardType.PLAYER_INVENTORY) // add from inventory
            {
                if (((int)boardInfo.OpponentCardsSelected[resourceIndex] == 0) 
                    && boardInfo.PlayerCards[resourceIndex] > 0)
                {
                    boardInfo.PlayerCards[resourceIndex]--;
                    boardInfo.PlayerCardsSelected[resourceIndex]++;
                }
            }
            else if (cardType == SelectedCardType.PLAYER_GIVE)
            {
                if (((int)boardInfo.OpponentCardsSelected[resourceIndex] == 0)
                    && (boardInfo.PlayerCardsSelected[resourceIndex] > 0) 
                    && ((int)boardInfo.PlayerCardsLocked[resourceIndex] == 0))
                {
                    boardInfo.PlayerCards[resourceIndex]++;
                    boardInfo.PlayerCardsSelected[resourceIndex]--;
                }
            }
            else if (cardType == SelectedCardType.OPPONENT_INVENTORY) // add too target
            {
                // Wanted cards have no upper limit from an opponent inventory, since
                // CreateBoardInfo leaves OpponentCards at zero.
                if (((int)boardInfo.PlayerCardsSelected[resourceIndex] == 0))
                {
                    boardInfo.OpponentCardsSelected[resourceIndex]++;
                }
            }
            else if (cardType == SelectedCardType.OPPONENT_WANT) // remove from target
            {
                if (((int)boardInfo.PlayerCardsSelected[resourceIndex] == 0)
                    && (boardInfo.OpponentCardsSelected[resourceIndex] > 0)
                    && ((int)boardInfo.OpponentCardsLocked[resourceIndex] == 0))
                {
                    boardInfo.OpponentCardsSelected[resourceIndex]--;
                }
            }

            TradeBoardController.Instance.Tradeboard.SetupTradeBoard(boardInfo, true);
            UpdateTradeButtons();
        }

        public override void Enter(TradeBoardInfo info)
        {
            base.Enter(info);

            // Setup trade board buttons
            TradeBoardController.Instance.UiReferences.OkButton.onClick.AddListener(OnOkButtonClicked);
            TradeBoardController.Instance.UiReferences.CancelButton.onClick.AddListener(OnCancelButtonClicked);
            TradeBoardController.Instance.UiReferences.CancelButton.interactable = true;

            controller.UiReferences.Title.text = Title;

            // The description names the player who made the offer, and their colour is applied to
            // the opponent side.
            PlayerDetails tradeWithPlayer = PlayerCollection.Instance.GetPlayerDetailsByIndex(tradeWithPlayerIdx);
            string playerName = tradeWithPlayer.Name;

            controller.UiReferences.SetDescriptionText(new LString("ingame_trade_with_player").Params(playerName));
            SetOpponentColor(tradeWithPlayerIdx);

            if (isWildcard)
            {
                TradeBoardTouchHandler touchHandler = controller.Tradeboard.GetComponent<TradeBoardTouchHandler>();
                touchHandler.CardSelected += TouchHandler_CardSelected;
            }

            UpdateTradeButtons();
            TradeBoardController.Instance.Tradeboard.SetupTradeBoard(this.boardInfo, true);
        }

        // Unregister listeners
        public override void Exit(TradeBoardInfo info)
        {
            // Listener removals mirror Enter, including the wildcard-only touch handler.
            TradeBoardController.Instance.UiReferences.OkButton.onClick.RemoveListener(OnOkButtonClicked);
            TradeBoardController.Instance.UiReferences.CancelButton.onClick.RemoveListener(OnCancelButtonClicked);

            if (isWildcard)
            {
                TradeBoardTouchHandler touchHandler = controller.Tradeboard.GetComponent<TradeBoardTouchHandler>();
                touchHandler.CardSelected -= TouchHandler_CardSelected;
            }
        }

        /// <summary>
        /// During the tutorial OK also needs the trade quest fulfilled, and while the quest is
        /// active preferences and cancel are blocked.
        /// </summary>
        protected override void UpdateTradeButtons()
        {
            bool tutorialEnabled = MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning;
            controller.UiReferences.OkButton.interactable = CheckIfEnoughResourcesSelected() && (!tutorialEnabled || (tutorialEnabled && MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTradeQuestFulfilled()));
            bool isBlocked = tutorialEnabled && MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTradeQuestEnabled();
            controller.UiReferences.PreferencesToggle.interactable = !isBlocked;
            controller.UiReferences.CancelButton.interactable = !isBlocked;
         }

        /// <summary>
        /// Builds the board from the stored offer: Give becomes the local player's selection and
        /// Want the opponent-side selection. Resources are subtracted from the inventory to find
        /// what is left to select.
        /// </summary>
        public void CreateBoardInfo()
        {
            int playerIdx = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
            CardBundleModel playerBundle = UnityPlayerController.Instance.PlayerController.GameState.CyrevioGameState.Player[playerIdx].Inventory.Resources;

            boardInfo = new TradeBoardInfo();
            ResourceVector playerInventory = playerBundle.ToResourceVector();
            ResourceVector offer = offerAction.CyrevioGameActionState.AsTradeOffer.Offer.Give.ToResourceVector();
            ResourceVector playerAvailableResources = playerInventory - offer;
            boardInfo.PlayerCardsUnavailable = ResourceVector.Zero;

            // finally move all the numbers which shows the amount of unavailable ressources (negative quantity the player tries to handle) to PlayerCardsUnavailable. those are cards not selectable
            // by the player.
            foreach (var item in playerAvailableResources)
            {
                // A negative remainder means the offer asks for more than the player holds:
                // holding 1 wood against an offer of 3 gives -2, so wood is marked unavailable and
                // its row shows 0.
                if (item.Value < 0)
                {
                    boardInfo.PlayerCardsUnavailable[item.Key] = 1;
                    playerAvailableResources[item.Key] = 0;

                }
            }

            boardInfo.PlayerCards = playerAvailableResources;
            boardInfo.PlayerCardsSelected = offer;
            boardInfo.OpponentCards = ResourceVector.Zero;
            boardInfo.OpponentCardsSelected = offerAction.CyrevioGameActionState.AsTradeOffer.Offer.Want.ToResourceVector();

            // A side the offering player filled in is locked entirely, while an empty side stays
            // unlocked so the player can fill it in.
            boardInfo.PlayerCardsLocked = boardInfo.PlayerCardsSelected.Sum > 0 ? ResourceVector.Ones : ResourceVector.Zero;
            boardInfo.OpponentCardsLocked = boardInfo.OpponentCardsSelected.Sum > 0 ? ResourceVector.Ones : ResourceVector.Zero;
        }

        /// <summary>
        /// Rejects a selection that includes a resource marked unavailable, for example 3 wood
        /// asked of a player holding 1. Otherwise both sides need at least one card.
        /// </summary>
        protected bool CheckIfEnoughResourcesSelected()
        {
            if (boardInfo.PlayerCardsUnavailable.Overlaps(boardInfo.PlayerCardsSelected))
            {
                return false;
            }

            // Check the selected Resources
            if ((boardInfo.PlayerCardsSelected.Sum > 0) && (boardInfo.OpponentCardsSelected.Sum > 0))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cleans up when the offer was accepted or when this board is showing; a declined offer
        /// handled while another state is open leaves the stored offer in place.
        /// </summary>
        private void OnHandleOffer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            if (state.CyrevioGameActionState.AsTradeOffer.AcceptedOffer || controller.CurrentState == BoardState)
            {
                Cleanup();
            }
        }

        /// <summary>
        /// Outside multiplayer, offers the player cannot accept are answered automatically; in
        /// multiplayer they are always shown.
        /// </summary>
        public static bool ShouldAutoAnswerOffer(CommonGameActionState state)
        {
            // Don't auto-answer in MP games for good user feedback
            if (!CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
            {
                return !state.CyrevioGameActionState.AsTradeOffer.CanAccept;
            }

            return false;
        }

        private void OnOfferAvailable(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // Know who the trade originated from
            tradeWithPlayerIdx = delayedEvent.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.CyrevioGameState);

            // Only open up (possibly) interactive offer boards when the trade offer is important to the user
            if (CyrevioButtonBase<CyrevioBlockTradeButton>.Instance.ShowTradeoffers && !ShouldAutoAnswerOffer(state))
            {
                // Offers stay on this board only when trade offers are shown and the offer is not
                // auto-answered.
                offerAction = state;
                CreateBoardInfo();
            }
            else
            {
                // Otherwise the offer is played back unchanged, the same way the cancel button
                // answers it, and no board is built.
                UnityPlayerController.Instance.PlayAction(state);
                return;
            }

            // Records that an offer board is waiting, even when it is not forced open below;
            // Cleanup resets it to Undefined.
            controller.PendingTradeState = BoardState;

            // If one side of the offer is left open (wildcard), show internal board
            this.isWildcard = boardInfo.PlayerCardsSelected.Sum <= 0 || boardInfo.OpponentCardsSelected.Sum <= 0;

            // Only force this offer board when in desktop or when the user has to do work. In Android, the user sees its internal board and sees the pushed offer and can opt to open this board
            if (GameRoot.IsDesktop() || this.isWildcard)
            {
                controller.SetState(TradeboardStateEnum.Offer);
            }
        }

        private void CloseBoard(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // Also cleans up an offer whose board was built but never opened, as on mobile when
            // the pushed offer is ignored; a non-null boardInfo is the sign that an offer is
            // stored.
            if ((controller.CurrentState == BoardState) || ((boardInfo != null) && (controller.CurrentState == TradeboardStateEnum.Closed || controller.CurrentState == TradeboardStateEnum.Undefined)))
            {
                Cleanup();
            }
        }

        private void OnOkButtonClicked()
        {
            if (onTutorialActionDone != null)
            {
                onTutorialActionDone(); //callback function when Ok Button hit.
            }

            // The edited selection replaces both sides of the offer, and AcceptedOffer marks it as
            // an acceptance rather than a decline.
            offerAction.CyrevioGameActionState.AsTradeOffer.Offer.Want = boardInfo.OpponentCardsSelected.ToBundle();
            offerAction.CyrevioGameActionState.AsTradeOffer.Offer.Give = boardInfo.PlayerCardsSelected.ToBundle();
            offerAction.CyrevioGameActionState.AsTradeOffer.AcceptedOffer = true;
            UnityPlayerController.Instance.PlayAction(offerAction);
        }

        private void OnCancelButtonClicked()
        {
            // Plays the offer as received without setting AcceptedOffer; the board closes when
            // OnHandleOffer sees the local action while this state is showing.
            UnityPlayerController.Instance.PlayAction(offerAction);
        }

        /// <summary>
        /// Nulling boardInfo and offerAction first keeps a later cancel or finish event from
        /// passing CloseBoard's closed-state check and running this again.
        /// </summary>
        private void Cleanup()
        {
            boardInfo = null;
            offerAction = null;
            controller.UiReferences.SetDescriptionText(null);
            controller.PendingTradeState = TradeboardStateEnum.Undefined;
            controller.SetState(TradeboardStateEnum.Closed);
            ResetOpponentColor();
        }
    }
}
