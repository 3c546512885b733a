/*
 * Holds the labels, buttons and acceptance toggle of the purchase confirmation overlay, which
 * ShopPurchaseOverlayScreen finds in its screen instance and wires up on Show.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Shop
{
    public class ShopPurchaseOverlayReferences : MonoBehaviour
    {
        public LocalizedTextComponent headerLbl;
        public LocalizedTextComponent mainLbl;
        public LocalizedTextComponent acceptLbl;
        public LocalizedTextComponent specialTermsLbl;
        public LocalizedTextComponent cancellationLbl;
        public Button cancelButton;
        public Button acceptButton;
        public Toggle acceptToggle;
        public Button specialTermsButton;
        public Button cancellationButton;
    }
}
