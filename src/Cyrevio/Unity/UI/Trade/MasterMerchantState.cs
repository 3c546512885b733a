/*
 * Shows the board for the master merchant progress card, where the local player picks a set number
 * of resources from a chosen target player's hand. When the action becomes available,
 * OnMasterMerchant stores it, sets the base choose-resource state to handle upper-line touches and
 * to hand the final bundle to OnStealRes, and builds the board. UpdateBoardInfo reads the count
 * and the target's resources from the action, and touches move cards between the target's
 * inventory and the selection row, capped at that count. The board closes once the action is
 * played.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.Components;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.UI.Trade
{
    public class MasterMerchantState : ChooseResourceBaseState
    {
        public MasterMerchantState(TradeBoardController c)
            : base(c)
        {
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
                return TradeboardStateEnum.MasterMerchant;
            }
        }

        public override string Title
        {
            get
            {
                return (string)new LString("ingame_trade_resources_headline");
            }
        }

        /// <summary>
        /// Bound to the master merchant action being played, so the board closes whenever that
        /// action goes through.
        /// </summary>
        private void CloseBoardOnTurnTimer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            controller.SetState(TradeboardStateEnum.Closed);
        }

        protected override void RegisterInGamelogic()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_MasterMerchant), this, OnMasterMerchant);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_MasterMerchant), this, CloseBoardOnTurnTimer);
        }

        public override void Enter(TradeBoardInfo info)
        {
            base.Enter(info);
            UpdateText();
            ResetPlayerColor();
        }

        // This class is used for a boardstate on which the targetPlayer has the possibility to select some resources
        public override void TouchHandler_CardSelectedUpper(CyrevioGameCardComponent gameCard, SelectedCardType cardType)
        {
            // Greyed-out cards cannot be picked; the description text is still refreshed.
            if ((gameCard.Greyedout == true))
            {
                UpdateText();
                return;
            }

            ResourceIndex resourceIndex = TradeBoard.GetResourceIndex(gameCard);

            // A card is taken only while the target still holds that resource and fewer than
            // resourcesToChoose are selected; with 2 to choose and 2 already selected, further
            // taps change nothing.
            if (cardType == SelectedCardType.OPPONENT_INVENTORY && (boardInfo.OpponentCards[resourceIndex] > 0) && ((int)boardInfo.OpponentCardsSelected.Sum < resourcesToChoose)) // add card to target
            {
                boardInfo.OpponentCardsSelected[resourceIndex]++;
                boardInfo.OpponentCards[resourceIndex]--;
            }
            else if (cardType == SelectedCardType.OPPONENT_WANT && (boardInfo.OpponentCardsSelected[resourceIndex] > 0)) // remove card from target
            {
                // Handing a card back moves it from the selection to the target's inventory row,
                // so the two rows keep the same total.
                boardInfo.OpponentCardsSelected[resourceIndex]--;
                boardInfo.OpponentCards[resourceIndex]++;
            }

            TradeBoardController.Instance.Tradeboard.SetupTradeBoard(boardInfo, true);
            UpdateTradeButtons();
            UpdateText();
        }

        /// <summary>
        /// Remaining picks are resourcesToChoose minus the selected count; with 3 to choose and 1
        /// selected the format string gets 2, and at 0 the finished text is shown instead.
        /// </summary>
        protected override void UpdateText()
        {
            int amountOfRes = resourcesToChoose - (int)boardInfo.OpponentCardsSelected.Sum;
            string messageText;

            if (amountOfRes == 0)
            {
                messageText = (string)new LString("tradeboard_finished_choose");
            }
            else
            {
                string message = (string)new LString("tradeboard_mastermerchant");
                messageText = string.Format(message, amountOfRes);
            }

            TradeBoardController.Instance.UiReferences.SetDescriptionText(messageText);
        }

        /// <summary>
        /// The target's row is their hand minus what is already selected, so each card sits in
        /// exactly one row; a target holding 4 ore with 1 selected shows 3.
        /// </summary>
        protected override void UpdateBoardInfo(TradeBoardInfo info)
        {
            base.UpdateBoardInfo(info);
            resourcesToChoose = chooseAction.CyrevioGameActionState.AsMasterMerchant.ResourcesToChoose;
            int targetPlayer = chooseAction.CyrevioGameActionState.AsMasterMerchant.SelectedPlayer;
            CardBundleModel targetBundle = chooseAction.CyrevioGameActionState.AsMasterMerchant.PlayersResources[targetPlayer];
            boardInfo.OpponentCards = targetBundle.ToResourceVector() - boardInfo.OpponentCardsSelected;
        }

        /// <summary>
        /// Also accepts a target with fewer cards than requested: with 2 requested and a single
        /// card held, selecting it empties the target's row and OK can be used.
        /// </summary>
        protected override bool CheckIfEnoughResourcesSelected()
        {
            // Check the selected Resources
            int selectedResSum = (int)boardInfo.OpponentCardsSelected.Sum;

            // If we have the requested resources or an empty target, we accept.
            if ((resourcesToChoose == selectedResSum) || (boardInfo.OpponentCards.Sum <= 0))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Configures the shared choose-resource fields for this card before the board is built.
        /// </summary>
        private void OnMasterMerchant(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            this.chooseAction = state;
            this.fillAction = OnStealRes;
            this.possibleSelectableResources = ResourceVector.Zero;
            this.selectType = SelectResourceType.selectUpperLine;
            this.cardHandler = TouchHandler_CardSelectedUpper;
            int playerIdx = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
            CardBundleModel bundle = delayedEvent.CyrevioGameState.Player[playerIdx].Inventory.Resources;
            // The local player's resources are taken from the event's game state, not from the
            // controller's live state.
            CreateBoardInfo(bundle);
        }

        /// <summary>
        /// Assigned to fillAction in OnMasterMerchant; writes the given bundle into the master
        /// merchant action as its chosen resources.
        /// </summary>
        private void OnStealRes(CardBundleModel bundle)
        {
            chooseAction.CyrevioGameActionState.AsMasterMerchant.ChosenResources = bundle;
        }
    }
}
