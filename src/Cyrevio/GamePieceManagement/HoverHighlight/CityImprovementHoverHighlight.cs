/*
 * Shows the highlight once per hover, and only when the improvement category's CanBuyImprovement
 * is true. CanShow reports the same flag.
 */
using Cyrevio.Unity.UI;
using UnityEngine;

namespace Cyrevio.GamePieceManagement.HoverHighlight
{
    public class CityImprovementHoverHighlight : BaseHoverHighlight
    {
        [SerializeField]
        private CityImprovementCategoryComponent cityImprovement;

        private bool isHovering = false;

        public override void Show()
        {
            if (isHovering == false && cityImprovement.CanBuyImprovement == true)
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
            return cityImprovement.CanBuyImprovement;
        }
    }
}
