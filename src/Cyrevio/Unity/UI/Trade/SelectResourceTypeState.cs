/*
 * Runs the trade board as a one-pick choice of a resource or commodity type when one of three card
 * actions becomes available to the local player. Each action's handler sets the fill callback,
 * description key and title key, then calls StartState, which loads the pickable mask and the
 * player's resources and switches the controller to this state. Taps on the upper line move a
 * single marker in OpponentCardsSelected and keep the picked type in selectedResourceType. The
 * fill callback writes that type into the pending action, and playing the action closes the board.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.UI.Trade
{
    public class SelectResourceTypeState : ChooseResourceBaseState
    {
        /// <summary>
        /// The type currently picked, or null when none is. It matches the one unit this state adds
        /// to OpponentCardsSelected, so the two must change together.
        /// </summary>
        private ResourceIndex? selectedResourceType;
        /// <summary>
        /// Title reads this key on every access. Each action handler overwrites it before switching
        /// state, so the title matches the card that started the choice.
        /// </summary>
        private string titelKey = "ingame_devcard_label_Monopoly";

        public SelectResourceTypeState(TradeBoardController c) : base(c)
        {
        }

        /// <summary>
        /// False, so the mobile entry logic in TradeBoardState hides the trade-type panel and shows
        /// the title container.
        /// </summary>
        public override bool MobileShowTradeTypePanel
        {
            get { return false; }
        }

        public override TradeboardStateEnum BoardState
        {
            get { return TradeboardStateEnum.SelectResourceType; }
        }

        public override string Title
        {
            get { return (string)new LString(titelKey); }
        }

        public override void Enter(TradeBoardInfo info)
        {
            base.Enter(info);

            // Clears the player color to transparent after the base entry logic, overriding any
            // color set there.
            ResetPlayerColor();
        }

        /// <summary>
        /// Replaces the inherited registration rather than extending it. The same three actions
        /// open this state when available and close the board once the local player has played
        /// them.
        /// </summary>
        protected override void RegisterInGamelogic()
        {
            //Bind to game action
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_DevCard_Monopoly_SelectResourceType), this, OnSelectBaseResourcesDev);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_ResourceMonopoly), this, OnSelectBaseResourcesPro);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_TradeMonopoly), this, OnSelectComodity);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_DevCard_Monopoly_SelectResourceType), this, CloseBoardOnTurnTimer);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_ResourceMonopoly), this, CloseBoardOnTurnTimer);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_TradeMonopoly), this, CloseBoardOnTurnTimer);
        }

        /// <summary>
        /// Keeps at most one unit selected. An opponent-inventory tap picks a type, or moves an
        /// existing pick to the new type; tapping the same type again changes nothing. A want-row
        /// tap removes only the picked type. Example: pick A, then tap B: A goes from 1 to 0, B
        /// from 0 to 1, and selectedResourceType becomes B.
        /// </summary>
        public override void TouchHandler_CardSelectedUpper(Components.CyrevioGameCardComponent gameCard, SelectedCardType cardType)
        {
            if (!gameCard.Greyedout)
            {
                ResourceIndex index = TradeBoard.GetResourceIndex(gameCard);
                if (cardType == SelectedCardType.OPPONENT_INVENTORY)
                {
                    if (!selectedResourceType.HasValue)
                    {
                        boardInfo.OpponentCardsSelected[index] += 1;
                    } else if (selectedResourceType.Value != index)
                    {
                        boardInfo.OpponentCardsSelected[selectedResourceType.Value] -= 1;
                        boardInfo.OpponentCardsSelected[index] += 1;
                    }
                    selectedResourceType = index;
                }
                else if (cardType == SelectedCardType.OPPONENT_WANT)
                {
                    if (selectedResourceType.HasValue && selectedResourceType == index)
                    {
                        boardInfo.OpponentCardsSelected[index] -= 1;
                        selectedResourceType = null;
                    }
                }
                TradeBoardController.Instance.Tradeboard.SetupTradeBoard(boardInfo, true);
                UpdateTradeButtons();
            }
        }

        protected override void Cleanup()
        {
            base.Cleanup();
            selectedResourceType = null;
        }

        private void CloseBoardOnTurnTimer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            controller.SetState(TradeboardStateEnum.Closed);
        }

        private void OnSelectBaseResourcesDev(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            fillAction = SelectResource;
            descriptionKey = "tradeboard_choose_resource_type";
            titelKey = "ingame_devcard_label_Monopoly";
            StartState(state, delayedEvent, new ResourceVector(0, 0, 0, 0, 0, 1, 1, 1, 1));
        }

        private void OnSelectBaseResourcesPro(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            fillAction = SelectResource;
            descriptionKey = "tradeboard_choose_resource_type";
            titelKey = "ingame_progresscard_label_resourcemonopoly";
            StartState(state, delayedEvent, new ResourceVector(0, 0, 0, 0, 0, 1, 1, 1, 1));
        }

        private void OnSelectComodity(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            fillAction = SelectComodity;
            descriptionKey = "tradeboard_choose_commodity_type";
            titelKey = "ingame_progresscard_label_trademonopoly";
            StartState(state, delayedEvent, new ResourceVector(1, 1, 1, 1, 1, 0, 0, 0, 1));
        }

        /// <summary>
        /// Stores the action to fill, the mask of pickable positions, a target of one pick and the
        /// upper-line handler, then builds board info from the event's game state. SetState runs
        /// last so all of this is set when the state is entered.
        /// </summary>
        private void StartState(CommonGameActionState state, DelayedControllerEvent delayedEvent, ResourceVector selectable)
        {
            chooseAction = state;
            possibleSelectableResources = selectable;

            resourcesToChoose = 1;

            selectType = SelectResourceType.selectUpperLine;
            cardHandler = TouchHandler_CardSelectedUpper;

            int slotId = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
            CardBundleModel playerResources = delayedEvent.CyrevioGameState.Player[slotId].Inventory.Resources;
            CreateBoardInfo(playerResources);

            controller.SetState(TradeboardStateEnum.SelectResourceType);
        }

        private void SelectResource(CardBundleModel bundle)
        {
            // Casts the picked ResourceIndex straight to BaseResourceType. Reading Value needs a
            // pick; on null it throws InvalidOperationException.
            var chosenType = (BaseResourceType)selectedResourceType.Value;
            chooseAction.CyrevioGameActionState.AsResourceTypeToChoose.ChosenResourceType = chosenType;
        }

        private void SelectComodity(CardBundleModel bundle)
        {
            // Subtracts five from the ResourceIndex value to get the CakResourceType value; for
            // example, an index value of 6 yields 1.
            var chosenType = (int)selectedResourceType.Value - 1 - 4;
            chooseAction.CyrevioGameActionState.AsResourceTypeToChoose.ChosenCommodityType = (CakResourceType)chosenType;
        }
    }
}
