/*
 * Moves the robber piece whenever a robber-move action or a bishop progress card is played,
 * re-snapping it to its board position and then offsetting it -0.3 units along x, the opposite
 * direction from the merchant's +0.3.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using UnityEngine;

namespace Cyrevio.Unity.BoardPieces
{
    public class CyrevioRobberBoardPiece : BoardPiece
    {
        public override GamePieceType BoardPieceType
        {
            get { return GamePieceType.Robber; }
        }

        public void Start()
        {
            // With no controller present, no subscriptions are made and the piece stays where it
            // was placed.
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Robber_Move), this, OnUpdateRobberPosition);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Bishop), this, OnUpdateRobberPosition);
            }
        }

        void OnDestroy()
        {
            if (UnityPlayerController.Instance != null)
                UnityPlayerController.Instance.RemoveSubscriptions(this);
        }

        private void OnUpdateRobberPosition(CommonGameActionState action, DelayedControllerEvent delayed)
        {
            SnapWorldSpacePosition();
        }

        protected override void UpdateAfterSnap()
        {
            base.UpdateAfterSnap();
            // Applied after the base snap, so the offset is added to the snapped position instead
            // of being replaced by it.
            transform.position += new Vector3(-0.3f, 0);
        }
    }
}
