/*
 * Inspector references for the main shop screen: animation controllers, the category and product
 * panels, buy and promotion-code controls, currency labels and loaders. The class only holds
 * fields, which other code reads.
 */
using GameHub.Misc.ScreenAnimation;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Shop
{
    public class ShopReferences : BaseMainMenuReferences
    {
        public ScreenElementsAnimationController[] animationControllers;

        public ShopCategoriesPanel categoriesPanel;

        /// <summary>
        /// Typed as the base panel so that either the desktop or the mobile variant can be
        /// assigned.
        /// </summary>
        public ShopProductsPanelBase productsPanel;

        public Button buyProductButton;

        public LocalizedTextComponent buyProductPriceLabel;

        public GameObject buyProductPrice;

        public UnityGameBase.Core.XUI.Button viewProductButton;

        public UnityGameBase.Core.XUI.RawImage background;

        public Transform promotionOverlay;

        public Button promotionConfirmButton;

        public Button promotionCancelButton;

        public InputField promotionInputField;

        public Button promotionButton;

        public Transform promotionSpacing;

        public LocalizedTextComponent goldText;

        public LocalizedTextComponent ticketsText;

        public ShopInfoBoxController shopInfobox;

        public Animator screenAnimator;

        public GameObject promoLoaderAnimation;
    }
}
