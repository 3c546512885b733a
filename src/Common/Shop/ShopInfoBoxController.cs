/*
 * Fills a product info panel with the product's name and either its description or a checklist of
 * up to five bundled products. Show picks the mode by whether the product has bundled products.
 * Both modes set OwnAllProducts, which is true only when every listed bundled product is already
 * bought. The serialized entries array must hold at least five elements, because both modes index
 * it up to that count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityGameBase.Core.XUI;

namespace Common.Shop
{
    [Serializable]
    internal class ShopInfoBoxEntry
    {
        public Transform entry;
        public LocalizedTextComponent text;
        public Transform checkMarker;
    }

    public class ShopInfoBoxController : MonoBehaviour
    {
        /// <summary>
        /// Set by each Show; it is false for products without a bundle.
        /// </summary>
        public bool OwnAllProducts
        {
            get; private set;
        }

        private static int MAX_ENTRY_COUNT = 5;
        [SerializeField]
        private ScrollRect scrollRect;
        public LocalizedTextComponent headlineText;
        public Color textColorBought;
        public Color textColorNotBought;
        public LocalizedTextComponent contentText;
        [SerializeField]
        private ShopInfoBoxEntry[] entries;

        internal void Hide()
        {
            gameObject.transform.gameObject.SetActive(false);
        }

        internal void Show(Product selectedProduct)
        {
            gameObject.transform.gameObject.SetActive(true);
            headlineText.text = selectedProduct.Name;

            if (selectedProduct.BundledProducts == null || selectedProduct.BundledProducts.Count == 0)
            {
                ShowToolTipText(selectedProduct);
            }
            else
            {
                ShowBundleText(selectedProduct);
            }

            if(scrollRect != null)
            {
                // In a Unity ScrollRect, a vertical normalized position of 0 is the bottom, so
                // every Show starts scrolled to the bottom.
                scrollRect.verticalNormalizedPosition = 0;
            }
        }

        private void ShowToolTipText(Product selectedProduct)
        {
            contentText.gameObject.SetActive(true);
            // All five entries are hidden, which leaves only the description text.
            for (int i = 0; i < MAX_ENTRY_COUNT; ++i)
            {
                ShopInfoBoxEntry box = entries[i];
                box.entry.gameObject.SetActive(false);
            }

            this.contentText.text = selectedProduct.Description;
            this.OwnAllProducts = false;
        }

        private void ShowBundleText(Product selectedProduct)
        {
            bool hasAtLeastOneBought = false;
            bool hasAlreadyBoughtEverything = true;

            contentText.gameObject.SetActive(false);
            // Entries beyond the bundle's count are hidden, and bundled products past the fifth
            // are not shown.
            for (int i = 0; i < MAX_ENTRY_COUNT; ++i)
            {

                ShopInfoBoxEntry box = entries[i];
                if (i < selectedProduct.BundledProducts.Count)
                {
                    Product bundledProduct = selectedProduct.BundledProducts[i];
                    box.entry.gameObject.SetActive(true);
                    box.text.text = bundledProduct.Name;

                    if (bundledProduct.BundleAmount > 1)
                    {
                        // Amounts above one are appended; e.g. name "Hat" with amount 3 shows "Hat
                        // (3)".
                        box.text.text += " (" + bundledProduct.BundleAmount + ")";
                    }

                    box.checkMarker.gameObject.SetActive(bundledProduct.AlreadyBought);
                    if (bundledProduct.AlreadyBought)
                    {
                        box.text.color = textColorBought;
                    }
                    else
                    {
                        box.text.color = textColorNotBought;
                    }
                    hasAtLeastOneBought |= bundledProduct.AlreadyBought;
                    hasAlreadyBoughtEverything &= bundledProduct.AlreadyBought;

                    // Bought entries move five positions later among their siblings, so they tend
                    // to be drawn after unbought ones; the order of the entries array is
                    // unchanged.
                    if(bundledProduct.AlreadyBought)
                    {
                        int indexOfBox = box.entry.transform.GetSiblingIndex();
                        box.entry.transform.SetSiblingIndex(indexOfBox + 5);
                    }
                }
                else
                {
                    box.entry.gameObject.SetActive(false);
                }
                // Assigned on each pass, so the final value covers only the bundled products
                // shown; with two bought products and a third not bought, it ends false.
                this.OwnAllProducts = hasAlreadyBoughtEverything;
            }
        }  
    }
}
