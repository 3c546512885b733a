/*
 * Highlights a board piece on hover only while its area is BUILD_MENU and it has an assigned game
 * action. The component listens for position changes. Once the area becomes NONE, it unsubscribes
 * and destroys itself, so later hovers over that piece no longer highlight it.
 */
using Cyrevio.Unity.BoardPieces;
using Cyrevio.Unity.Components;
using UnityEngine;

namespace Cyrevio.GamePieceManagement.HoverHighlight
{
    public class BuildMenuHoverHighlight : BaseHoverHighlight
    {
        [SerializeField]
        private BoardPiece boardPiece;

        /// <summary>
        /// Set before the gate is checked, so a Show that fails the gate is not retried until Hide
        /// resets the flag.
        /// </summary>
        private bool isHovering;

        protected override void Awake()
        {
            base.Awake();
            boardPiece.OnBoardPositionChanged += OnBoardPositionChanged;
        }

        private void OnBoardPositionChanged(GamePieceComponent gamepiece)
        {
            CheckBoardPosition();
        }

        private void CheckBoardPosition()
        {
            if (boardPiece.BoardPosition.CurrentArea == BoardArea.NONE)
            {
                boardPiece.OnBoardPositionChanged -= OnBoardPositionChanged;
                Destroy(this);
            }
        }

        public override void Show()
        {
            if (isHovering == false)
            {
                isHovering = true;
                if (boardPiece.BoardPosition.CurrentArea == BoardArea.BUILD_MENU && 
                    boardPiece.AssignedGameAction != null)
                {
                    base.Show();
                }
            }
        }

        public override void Hide()
        {
            isHovering = false;
            base.Hide();
        }

        public override bool CanShow()
        {
            if (boardPiece.BoardPosition.CurrentArea == BoardArea.BUILD_MENU &&
                boardPiece.AssignedGameAction != null)
            {
                return true;
            }

            return false;
        }
    }
}
