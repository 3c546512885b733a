/*
 * Keeps the merchant piece in step with play: each time the merchant progress card is played it
 * re-snaps to its board position, and after every snap it is moved 0.3 units along x.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using UnityEngine;

namespace Cyrevio.Unity.BoardPieces
{
    public class CyrevioMerchantBoardPiece : BoardPiece
    {
        public override GamePieceType BoardPieceType
        {
            get { return GamePieceType.Merchant; }
        }

        public void Start()
        {
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Merchant), this, OnUpdateMerchant);
        }

        void OnDestroy()
        {
            // The controller instance can already be gone during teardown, so subscriptions are
            // removed only while it exists.
            if (UnityPlayerController.Instance != null)
                UnityPlayerController.Instance.RemoveSubscriptions(this);
        }

        private void OnUpdateMerchant(CommonGameActionState action, DelayedControllerEvent delayed)
        {
            SnapWorldSpacePosition();
        }

        protected override void UpdateAfterSnap()
        {
            base.UpdateAfterSnap();
            // Added after the base snap, so the offset lands on top of the snapped position
            // instead of being overwritten by it.
            transform.position += new Vector3(0.3f, 0);
        }
    }
}
