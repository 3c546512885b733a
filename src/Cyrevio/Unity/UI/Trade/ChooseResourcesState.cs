/*
 * Lets the local player pick resources from the upper line of the trade board when any of seven
 * action ids becomes available: treasure, start-phase treasure, science bonus, inventor and three
 * gold-field ids. Each handler stores a fill callback, a count and a description key. It then
 * calls SetupState, which builds board info from the player's inventory and switches the
 * controller to ChooseResource. When the local player plays any of those actions, the board is set
 * to Closed. The fill callback writes the chosen bundle back into the action state. For gold
 * fields the bundle is split across fields with a random generator taken from the stored game
 * state.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.Components;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.UI.Trade
{
	public class ChooseResourcesState : ChooseResourceBaseState
	{
		/// <summary>
		/// Set only by OnGoldfield and cleared in Cleanup. GoldForTheWin reads it for its random
		/// generator, so that callback relies on OnGoldfield having run since the last Cleanup.
		/// </summary>
		private CommonGameState gameState;
		public ChooseResourcesState(TradeBoardController c) : base(c)
		{ }

		public override bool MobileShowTradeTypePanel { get { return false; } }
		public override TradeboardStateEnum BoardState { get { return TradeboardStateEnum.ChooseResource; } }
		public override string Title { get { return (LString)"ingame_trade_resources_headline"; } }

		/// <summary>
		/// The three gold-field ids all go to OnGoldfield, which sums per-field counts. The other
		/// four ids read a single count from the action.
		/// </summary>
		protected override void RegisterInGamelogic()
		{
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_Treasure_ChooseResource), this, OnChooseResourcesTreasure);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_Treasure_ChooseResource), this, OnChooseResourcesTreasure);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_ScienceBonusDistribution), this, OnChooseResourcesScience);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_DevCard_Inventor_SelectResources), this, OnChooseResourcesInventor);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_ChooseGoldfieldResource), this, OnGoldfield);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_GoldDistributeFogField), this, OnGoldfield);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_GoldDistributeFogField), this, OnGoldfield);


			// This mirrors the list above id for id, so every selection this state opens is closed
			// once the local player's action is played.
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_DevCard_Inventor_SelectResources), this, CloseBoardOnTurnTimer);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_ScienceBonusDistribution), this, CloseBoardOnTurnTimer);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_Treasure_ChooseResource), this, CloseBoardOnTurnTimer);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_Treasure_ChooseResource), this, CloseBoardOnTurnTimer);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_ChooseGoldfieldResource), this, CloseBoardOnTurnTimer);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_GoldDistributeFogField), this, CloseBoardOnTurnTimer);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_GoldDistributeFogField), this, CloseBoardOnTurnTimer);
		}
		/// <summary>
		/// The stored gold-field state is dropped after the base cleanup, so no reference to it
		/// survives past the selection.
		/// </summary>
		protected override void Cleanup()
		{
			base.Cleanup();
			gameState = null;
		}

		private void CloseBoardOnTurnTimer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			controller.SetState(TradeboardStateEnum.Closed);
		}

		/// <summary>
		/// Both treasure ids share this handler. The count comes straight from the action, and
		/// OnFillBundle stores the bundle unchanged.
		/// </summary>
		private void OnChooseResourcesTreasure(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			fillAction = OnFillBundle;
			resourcesToChoose = state.CyrevioGameActionState.AsResourcesToChoose.ResourcesToChoose;
			descriptionKey = "tradeboard_treasure";

			SetupState(state, delayedEvent);
		}


		/// <summary>
		/// Same flow as the treasure handler, differing only in the description key.
		/// </summary>
		private void OnChooseResourcesScience(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			fillAction = OnFillBundle;
			resourcesToChoose = state.CyrevioGameActionState.AsResourcesToChoose.ResourcesToChoose;
			descriptionKey = "tradeboard_choose_sciencebonus";

			SetupState(state, delayedEvent);
		}

		private void OnChooseResourcesInventor(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			fillAction = OnFillBundle;
			resourcesToChoose = state.CyrevioGameActionState.AsResourcesToChoose.ResourcesToChoose;
			descriptionKey = "tradeboard_inventor";

			SetupState(state, delayedEvent);
		}


		/// <summary>
		/// The total to choose is the sum over all gold fields. For example, two fields needing 1
		/// and 2 give 3, and GoldForTheWin later splits the single chosen bundle back per field.
		/// </summary>
		private void OnGoldfield(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			fillAction = GoldForTheWin;
			gameState = delayedEvent.GameState;

			descriptionKey = "tradeboard_goldfield";
			// The reset is needed because the loop adds into a field that still holds the previous
			// selection's count.
			resourcesToChoose = 0;
			foreach (var kv in state.CyrevioGameActionState.AsGoldfield.GoldFields)
			{
				resourcesToChoose += kv.Value.ResourcesToChoose;
			}
			SetupState(state, delayedEvent);
		}

		/// <summary>
		/// Shared tail of all handlers. It records the action for the fill callbacks and marks only
		/// the last four of the vector's nine positions as selectable. The state switch comes last,
		/// after CreateBoardInfo has built the board info.
		/// </summary>
		private void SetupState(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{

			chooseAction = state;
			possibleSelectableResources = new ResourceVector(0, 0, 0, 0, 0, 1, 1, 1, 1);
			selectType = SelectResourceType.selectUpperLine;

			cardHandler = TouchHandler_CardSelectedUpper;

			// The local player's slot index selects the inventory inside the event's game state
			// snapshot.
			int plrId = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
			CardBundleModel resources = delayedEvent.CyrevioGameState.Player[plrId].Inventory.Resources;

			CreateBoardInfo(resources);

			controller.SetState(TradeboardStateEnum.ChooseResource);
		}


		private void OnFillBundle(CardBundleModel bundle)
		{
			chooseAction.CyrevioGameActionState.AsResourcesToChoose.ChosenResources = bundle;
		}

		/// <summary>
		/// The generator is created with seed 0. Each field draws its count at random from the
		/// bundle, and that draw is then subtracted from the same bundle. For example, 3 cards with
		/// fields needing 1 and 2: the first field takes 1 at random, and the second draws from the
		/// remaining 2. The caller's bundle is changed by this.
		/// </summary>
		private void GoldForTheWin(CardBundleModel bundle)
		{
			var rnd = gameState.CreateRNG(0);
			foreach (var kv in chooseAction.CyrevioGameActionState.AsGoldfield.GoldFields)
			{
				kv.Value.ChosenResources = bundle.GetRandomResources(kv.Value.ResourcesToChoose, rnd);
				bundle.Sub(kv.Value.ChosenResources);
			}
		}
	}
}
