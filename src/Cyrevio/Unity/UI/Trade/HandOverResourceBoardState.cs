/*
 * Runs bottom-line selection of cards the local player must give up or choose: robber hand-over
 * (two ids), wedding, saboteur and the commercial harbor commodity choice. Each handler sets a
 * fill callback that writes the bundle into its action's state, picks description and headline
 * keys, and calls StartState with the count. StartState builds board info from the player's
 * inventory. On desktop it enters the state at once; otherwise it only records it as pending on
 * the controller. When the local player plays any of these actions, the board closes and Cleanup
 * runs.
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
	public class HandOverResourceBoardState : ChooseResourceBaseState
	{
		/// <summary>
		/// These are defaults only. Every handler reassigns both keys, because one instance serves
		/// all five actions and keys from a commodity choice would otherwise carry into a later
		/// robber hand-over.
		/// </summary>
		private string descriptionTextKey = "tradeboard_robber";
		private string headlineTextKey = "ingame_trade_resources_headline";

		public HandOverResourceBoardState(TradeBoardController c) : base(c)
		{ }

		public override bool MobileShowTradeTypePanel { get { return false; } }
		public override TradeboardStateEnum BoardState { get { return TradeboardStateEnum.ChooseRobbedResource; } }
		/// <summary>
		/// The key is translated on each read, so the title follows the most recent handler.
		/// </summary>
		public override string Title { get { return (LString)headlineTextKey; } }

		protected override void RegisterInGamelogic()
		{
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Robber_HandOverResourcesToRobber), this, OnGiveResToRobber);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Robber_HandOverResourcesToRobber), this, OnGiveResToRobber);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Wedding), this, OnGiveResToPlayer);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Saboteur), this, OnSaboteur);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_CommercialHarbor_PlayerChooseCommodity), this, OnChooseComodity);

			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Robber_HandOverResourcesToRobber), this, CloseBoard);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Robber_HandOverResourcesToRobber), this, CloseBoard);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Wedding), this, CloseBoard);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Saboteur), this, CloseBoard);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_CommercialHarbor_PlayerChooseCommodity), this, CloseBoard);
		}
		public override void Enter(TradeBoardInfo info)
		{
			base.Enter(info);
			UpdateText();
			ResetPlayerColor();
		}

		/// <summary>
		/// The base handler runs before the text update, so the count shown includes the card just
		/// touched.
		/// </summary>
		public override void TouchHandler_CardSelectedBottom(CyrevioGameCardComponent gameCard, SelectedCardType cardType)
		{
			base.TouchHandler_CardSelectedBottom(gameCard, cardType);
			UpdateText();
		}

		protected override void UpdateText()
		{
			string text = (LString)descriptionTextKey;
			// The remaining count is the hand-over target minus cards selected. For example, 4 to
			// hand over with 1 selected gives 3.
			text = String.Format(text, resourcesToChoose - boardInfo.PlayerCardsSelected.Sum);
			TradeBoardController.Instance.UiReferences.SetDescriptionText(text);
		}

		private void OnGiveResToRobber(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			fillAction = OnFillRobber;
			descriptionTextKey = "tradeboard_robber";
			headlineTextKey = "ingame_trade_resources_headline";
			// The robber, wedding and saboteur handlers differ only in their callback and in which
			// action view supplies the count. None of them passes a selectable vector.
			StartState(state, delayedEvent, state.CyrevioGameActionState.AsRobbedResources.ResourcesToHandOver);
		}


		private void OnGiveResToPlayer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			fillAction = OnFillPlayer;
			descriptionTextKey = "tradeboard_robber";
			headlineTextKey = "ingame_trade_resources_headline";
			StartState(state, delayedEvent, state.CyrevioGameActionState.AsWedding.ResourcesToHandOver);
		}
		private void OnSaboteur(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			fillAction = OnSaboteurPlayer;
			descriptionTextKey = "tradeboard_robber";
			headlineTextKey = "ingame_trade_resources_headline";
			StartState(state, delayedEvent, state.CyrevioGameActionState.AsSaboteur.ResourcesToHandOver);
		}

		private void OnChooseComodity(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			fillAction = OnSelectComodity;
			descriptionTextKey = "tradeboard_choose_commodity";
			headlineTextKey = "ingame_trade_commodity_headline";
			// The count is fixed at 1, and only vector positions one to five and nine are
			// selectable. This is the only handler that passes a vector.
			StartState(state, delayedEvent, 1, new ResourceVector(1, 1, 1, 1, 1, 0, 0, 0, 1));
		}

		/// <summary>
		/// When no vector is passed, ResourceVector.Zero is used instead of null.
		/// </summary>
		private void StartState(CommonGameActionState state, DelayedControllerEvent delayedEvent, int resourceCount, ResourceVector selectable = null)
		{
			chooseAction = state;
			possibleSelectableResources = selectable ?? ResourceVector.Zero;
			resourcesToChoose = resourceCount;
			selectType = SelectResourceType.selectBottomLine;

			cardHandler = TouchHandler_CardSelectedBottom;

			int plrId = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
			CardBundleModel resources = delayedEvent.CyrevioGameState.Player[plrId].Inventory.Resources;

			CreateBoardInfo(resources);

			// On desktop the state is entered immediately. On other platforms it is only stored in
			// PendingTradeState, not entered.
			if (GameRoot.IsDesktop())
			{
				controller.SetState(TradeboardStateEnum.ChooseRobbedResource);
			}
			else
			{
				controller.PendingTradeState = TradeboardStateEnum.ChooseRobbedResource;
			}
		}

		/// <summary>
		/// Unlike the close in ChooseResourcesState, this one also calls Cleanup after switching to
		/// Closed.
		/// </summary>
		private void CloseBoard(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			controller.SetState(TradeboardStateEnum.Closed);
			Cleanup();
		}


		/// <summary>
		/// Each fill callback writes the same bundle into a different view of the stored action,
		/// and must match the handler that set it.
		/// </summary>
		private void OnFillRobber(CardBundleModel bundle)
		{
			chooseAction.CyrevioGameActionState.AsRobbedResources.ChosenResources = bundle;
		}

		private void OnFillPlayer(CardBundleModel bundle)
		{
			chooseAction.CyrevioGameActionState.AsWedding.ChosenResources = bundle;
		}
		private void OnSaboteurPlayer(CardBundleModel bundle)
		{
			chooseAction.CyrevioGameActionState.AsSaboteur.ChosenResources = bundle;
		}

		/// <summary>
		/// This writes the opponent side of the commercial harbor action, the counterpart of
		/// PlayerResource set in CommercialHarborState.
		/// </summary>
		private void OnSelectComodity(CardBundleModel bundle)
		{
			chooseAction.CyrevioGameActionState.AsCommercialHarbor.OponentResource = bundle;
		}
	}
}
