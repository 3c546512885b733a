/*
 * Lets the player choose a ship to move by tapping it. While the ship-move action is available,
 * the latest action state and its delayed event are held. A tap checks that a move is allowed
 * right now and passes the action to the candidate controller, which shows where this ship can go.
 * When the action becomes unavailable, the stored state is dropped and taps do nothing.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI.Trade;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.TouchHandling;
using Common.Tutorials;
using Common.Unity.Utilities;

namespace Cyrevio.Unity.BoardPieces
{
    public class CyrevioShipBoardPiece : BoardPiece, TapInterface
    {
        private CommonGameActionState activeAction;
        private DelayedControllerEvent delayedEvent;

        public override GamePieceType BoardPieceType
        {
            get { return GamePieceType.Ship; }
        }

        private void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_MoveShip), this, EnableTab);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_MoveShip), this, DisableTab);
        }

        void TapInterface.Tapped()
        {
            SelectShip();
        }

        public void SelectShip()
        {
            // All of these must hold: a move action is pending, no other candidate selection is
            // open, the tutorial allows moves, the trade board is closed or was never opened, and
            // this ship's hex is a key among the ships allowed to move.
            if (activeAction != null && !GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.IsSelectionActive()
                && MonoBehaviourSingleton<IngameTutorialController>.Instance.IsQuestEnabled(TutorialQuestType.Move)
                && (TradeBoardController.Instance.CurrentState == TradeboardStateEnum.Undefined || TradeBoardController.Instance.CurrentState == TradeboardStateEnum.Closed)
                && activeAction.CyrevioGameActionState.AsMoveShip.PossibleMovePositionsPerShip.ContainsKey(BoardPosition.HexPosition))
            {
                activeAction.CyrevioGameActionState.AsMoveShip.MovedShip = BoardPosition.HexPosition;
                // The candidate list is narrowed to this ship's own targets, looked up by its hex.
                activeAction.CyrevioGameActionState.AsCandidates.ValidPositions = activeAction.CyrevioGameActionState.AsMoveShip.PossibleMovePositionsPerShip[BoardPosition.HexPosition];
                GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.CreateMoveShipCandidatesFromAction(activeAction, delayedEvent);
            }
        }

        private void EnableTab(CommonGameActionState action, DelayedControllerEvent delEvent)
        {
            // SelectShip writes MovedShip and ValidPositions into the object returned by Copy(),
            // which is stored here.
            activeAction = action.Copy();
            delayedEvent = delEvent;
        }

        private void DisableTab(CommonGameActionState action, DelayedControllerEvent delEvent)
        {
            activeAction = null;
            delayedEvent = null;
        }
    }
}
