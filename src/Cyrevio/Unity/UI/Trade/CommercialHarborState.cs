/*
 * Handles the commercial harbor progress card action, letting the local player pick exactly one
 * resource from the bottom line, limited to the last four vector positions. The chosen bundle is
 * written into the action state as PlayerResource. Unlike the other choose states,
 * OnCommercialHarbor builds board info but does not switch the controller state itself. The
 * description shows how many picks remain and is refreshed on entering and after each bottom-line
 * card touch.
 */
using System;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.Components;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.UI.Trade
{
	public class CommercialHarborState : ChooseResourceBaseState
	{
		public CommercialHarborState(TradeBoardController c) : base(c)
		{ }

		public override bool MobileShowTradeTypePanel { get { return false; } }
		public override TradeboardStateEnum BoardState { get { return TradeboardStateEnum.CommercialHarbor; } }
		public override string Title { get { return (LString)"ingame_trade_resources_headline"; } }

		protected override void RegisterInGamelogic()
		{
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_CommercialHarbor), this, OnCommercialHarbor);
		}
		public override void Enter(TradeBoardInfo info)
		{
			base.Enter(info);
			UpdateText();
			ResetPlayerColor();
		}

		/// <summary>
		/// The base handler runs first, so the remaining count below already includes the card just
		/// touched.
		/// </summary>
		public override void TouchHandler_CardSelectedBottom(CyrevioGameCardComponent gameCard, SelectedCardType cardType)
		{
			base.TouchHandler_CardSelectedBottom(gameCard, cardType);
			UpdateText();
		}

		protected override void UpdateText()
		{
			string text = (LString)"tradeboard_choose_resource";
			// Remaining picks are the target minus cards already selected. For example, a target
			// of 1 with one card selected shows 0.
			text = String.Format(text, resourcesToChoose - boardInfo.PlayerCardsSelected.Sum);
			TradeBoardController.Instance.UiReferences.SetDescriptionText(text);
		}

		private void OnCommercialHarbor(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			chooseAction = state;
			fillAction = TradeToOpponent;
			possibleSelectableResources = new ResourceVector(0, 0, 0, 0, 0, 1, 1, 1, 1);
			resourcesToChoose = 1;

			selectType = SelectResourceType.selectBottomLine;
			cardHandler = TouchHandler_CardSelectedBottom;

			int plrId = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
			CardBundleModel resources = delayedEvent.CyrevioGameState.Player[plrId].Inventory.Resources;

			CreateBoardInfo(resources);
		}

		/// <summary>
		/// Stores the player's pick on the commercial harbor action. HandOverResourceBoardState
		/// fills the opponent side of the same action.
		/// </summary>
		private void TradeToOpponent(CardBundleModel bundle)
		{
			chooseAction.CyrevioGameActionState.AsCommercialHarbor.PlayerResource = bundle;
		}
	}
}
