/*
 * Idle state of the trade board. Entering it closes the board UI and resets the player color,
 * while exiting and trade-button updates do nothing. It listens for the next-player action and
 * sets Closed again whenever the new active player is not the local one.
 */
using Cyrevio.Unity.Components;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;

namespace Cyrevio.Unity.UI.Trade
{

	public class ClosedBoardState : TradeBoardState
	{
		public ClosedBoardState(TradeBoardController c) : base(c)
		{ }

		public override bool MobileShowTradeTypePanel { get { return false; } }
		public override TradeboardStateEnum BoardState { get { return TradeboardStateEnum.Closed; } }
		public override string Title { get { return string.Empty; } }

		public override void Enter(TradeBoardInfo info)
		{
			base.Enter(info);
			TradeBoardController.Instance.Tradeboard.CloseBoard();
			ResetPlayerColor();
		}

		public override void Exit(TradeBoardInfo info)
		{
		}
		protected override void RegisterInGamelogic()
		{
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_NextPlayer), this, OnNextPlayer);
		}


		private void OnNextPlayer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			// The local index comes from networking, while the active id is computed from the
			// event's game state. When the two are equal, the state is left as it is.
			int plrId = CommonNetworking.Instance.LocalPlayer.Details.Index;
			int activePlr = delayedEvent.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.CyrevioGameState);
			if (activePlr != plrId)
			{
				controller.SetState(TradeboardStateEnum.Closed);
			}
		}

		protected override void UpdateTradeButtons() { }
	}
}
