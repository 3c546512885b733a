/*
 * Mobile layout: every entry of the page goes into one animated container, which ShowControllers
 * shows.
 */
using System;
using GameHub.Misc.ScreenAnimation;
using UnityEngine;

namespace Common.Shop
{
    public class ShopProductsPanelMobile : ShopProductsPanelBase
    {
        [SerializeField]
        private ScreenElementsAnimationController shopAnimationController;

        protected override void ShowControllers(Action onDone = null)
        {
            shopAnimationController.Show(onDone, false);
        }

        protected override void CreatePage(Action onDone = null)
        {
            // onDone runs here, before the rebuild below; because Hide is not overridden, its
            // callback runs at once, so the entries are replaced synchronously.
            base.CreatePage(onDone);

            Hide(() =>
            {
                Clear();
                var currentTx = shopAnimationController;

                int startIdx = pageIdx * itemsPerPage;
                int endIdx = startIdx + itemsPerPage;
                if (endIdx > allProducts.Count)
                {
                    endIdx = allProducts.Count;
                }

                for (var i = startIdx; i < endIdx; i++)
                {
                    var entry = allProducts[i];
                    CreateProductEntry(entry, currentTx);
                }
            });
        }
    }
}
