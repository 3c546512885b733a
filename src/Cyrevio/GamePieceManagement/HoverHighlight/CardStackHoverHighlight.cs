/*
 * Highlights a card stack on hover only while CanBuyCards is true. isHovering turns repeated Show
 * calls into no-ops until Hide resets it.
 */
using UnityEngine;

namespace Cyrevio.GamePieceManagement.HoverHighlight
{
    public class CardStackHoverHighlight : BaseHoverHighlight
    {
        [SerializeField]
        private CardStack cardStack;

        private bool isHovering = false;

        public override void Show()
        {
            if (isHovering == false && cardStack.CanBuyCards == true)
            {
                isHovering = true;
                base.Show();
            }
        }

        public override void Hide()
        {
            isHovering = false;
            base.Hide();
        }

        public override bool CanShow()
        {
            return cardStack.CanBuyCards;
        }
    }
}
