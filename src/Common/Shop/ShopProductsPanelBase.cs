/*
 * Builds a paged list of product entries for one category and reports which product the player has
 * selected. Show resets paging from the category's product count. It then calls the overridable
 * hooks CreatePage, CreatePagingToggles, SetPagingPanel and ShowControllers in that order, and
 * subclasses supply layout and animation through them. Entries are made by CreateProductEntry into
 * productUIEntries, each wired to OnProductToggled, and Clear destroys them. Selection changes
 * reach listeners through OnProductSelected, which receives null when nothing is selected.
 */
using System;
using System.Collections.Generic;
using GameHub.Misc.ScreenAnimation;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Shop
{
    public class ShopProductsPanelBase : MonoBehaviour
    {
        /// <summary>
        /// Clicks inside this rect count as deselect clicks, but only while its object is active in
        /// the hierarchy.
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("deselectButton")]
        [SerializeField]
        private RectTransform deselectBoundaries;
        /// <summary>
        /// Template for entries: Awake hides it and CreateProductEntry clones it.
        /// </summary>
        [SerializeField]
        private ProductUIEntry uiEntryPrefab;
        [SerializeField]
        private GameObject shopContentNotLoadedPanel;
        [SerializeField]
        private int itemsPerPageDefault = 2;

        /// <summary>
        /// Holds only the entries of the page on screen, while allProducts holds the whole
        /// category.
        /// </summary>
        protected List<ProductUIEntry> productUIEntries = new List<ProductUIEntry>();
        protected List<Product> allProducts = new List<Product>();
        protected List<Toggle> pageToggles = new List<Toggle>();              
        /// <summary>
        /// Subclasses set this false while they change page toggles in code, so toggle callbacks
        /// raised in the meantime are ignored.
        /// </summary>
        protected bool sendEvents = true;

        protected int pageIdx;
        protected int pageCount;
        protected int itemsPerPage;
        /// <summary>
        /// Entry last toggled on through OnProductToggled; ShowLoaderForActiveItem uses it, and
        /// OnDeselect and Clear reset it.
        /// </summary>
        private ProductUIEntry currentProduct;

        /// <summary>
        /// Raised with the selected product, or with null once no entry remains toggled.
        /// </summary>
        public event Action<Product> OnProductSelected;

        public virtual void Awake()
        {
            uiEntryPrefab.gameObject.SetActive(false);
            shopContentNotLoadedPanel.SetActive(false);
        }

        /// <summary>
        /// A null category or product list returns at once, leaving the previous page as it was.
        /// </summary>
        public virtual void Show(ProductCategory cat, Action onDone = null)
        {
            if (cat == null || cat.Products == null)
            {
                return;
            }

            shopContentNotLoadedPanel.SetActive(false);
            itemsPerPage = GetItemsPerPage();
            Clear();

            allProducts = cat.Products;
            pageIdx = 0;
            // Rounds up: 7 products at 2 per page give 7 / 2 = 3, plus one page for the remainder,
            // so 4 pages.
            pageCount = (allProducts.Count / itemsPerPage);
            if (allProducts.Count % itemsPerPage > 0)
            {
                pageCount++;
            }

            CreatePage();
            CreatePagingToggles();
            SetPagingPanel();

            // Scrolls back to the top when the panel carries a ScrollRect.
            var scrollRect = this.GetComponent<UnityEngine.UI.ScrollRect>();
            if (scrollRect != null)
            {
                scrollRect.verticalNormalizedPosition = 1f;
            }

            ShowControllers(onDone);
        }

        public virtual void ShowNoContentLoaded()
        {
            Clear();
            shopContentNotLoadedPanel.SetActive(true);
        }

        protected virtual int GetItemsPerPage()
        {
            return itemsPerPageDefault;
        }

        /// <summary>
        /// The base version has no animation and runs onDone right away.
        /// </summary>
        public virtual void Hide(Action onDone = null)
        {
            if (onDone != null)
            {
                onDone();
            }
        }

        /// <summary>
        /// Polls the left mouse button so that a click beside the entries clears the selection.
        /// </summary>
        private void Update()
        {
            // check for deselect
            var deselectCatLayer = deselectBoundaries.gameObject.activeInHierarchy;
            var mousePressed = Input.GetMouseButtonDown(0);
            if (deselectCatLayer && mousePressed)
            {
                // There is nothing to deselect unless some entry is toggled on.
                var activeEntry = productUIEntries.Find(e => e.IsToggled);
                if (activeEntry != null)
                {
                    var needsToDeselect = true;
                    // When the pointer is over UI, a raycast against all UI finds whether any hit
                    // object is an entry; a click on an entry is left to that entry's own toggle
                    // handling.
                    if (UnityEngine.EventSystems.EventSystem.current != null && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                    {
                        // click is over the current active entry
                        var raycastResults = new List<UnityEngine.EventSystems.RaycastResult>();
                        var pointerEvent = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                        pointerEvent.position = Input.mousePosition;
                        UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointerEvent, raycastResults);
                        foreach (var rayResult in raycastResults)
                        {
                            if (rayResult.gameObject.GetComponent<ProductUIEntry>() != null)
                            {
                                needsToDeselect = false;
                                break;
                            }
                        }
                    }

                    // The click must also fall inside deselectBoundaries, so clicks elsewhere on
                    // screen keep the selection.
                    if (needsToDeselect && RectTransformUtility.RectangleContainsScreenPoint(deselectBoundaries, Input.mousePosition))
                    {
                        OnDeselect();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the not-loaded panel when the category is empty, and refreshes only entries that
        /// exist on the current page.
        /// </summary>
        public virtual void UpdateProducts(ProductCategory cat)
        {
            bool noContentLoaded = cat.Products.Count == 0;
            shopContentNotLoadedPanel.SetActive(noContentLoaded);

            foreach (var p in cat.Products)
            {
                UpdateProductEntry(p);
            }
        }

        /// <summary>
        /// Matches by Id and swaps in the new data; products without an entry on this page are
        /// skipped.
        /// </summary>
        public void UpdateProductEntry(Product p)
        {
            var entry = productUIEntries.Find(e => e.Product.Id == p.Id);

            if (entry != null)
            {
                entry.Product = p;
            }
        }

        /// <summary>
        /// Toggles the matching entry on and raises OnProductSelected with its product; an id not
        /// on the current page does nothing.
        /// </summary>
        public void SelectProductEntry(string id, ProductCategory category)
        {
            var entry = productUIEntries.Find(e => e.Product.Id == id);

            if (entry != null)
            {
                entry.SetToggleActive(true);
                if (OnProductSelected != null)
                {
                    OnProductSelected(entry.Product);
                }
            }
        }

        protected virtual void ShowControllers(Action onDone = null)
        {
            if (onDone != null)
            {
                onDone();
            }
        }

        protected virtual void CreatePage(Action onDone = null)
        {
            if (onDone != null)
            {
                onDone();
            }
        }

        protected virtual void CreatePagingToggles()
        {
        }

        protected virtual void SetPagingPanel()
        {
        }

        /// <summary>
        /// Turns off every entry and reports null, the no-selection value.
        /// </summary>
        private void OnDeselect()
        {
            currentProduct = null;
            foreach (var entry in productUIEntries)
            {
                entry.SetToggleActive(false);
            }

            if (OnProductSelected != null)
            {
                OnProductSelected(null);
            }
        }

        /// <summary>
        /// Destroys this page's entries only; allProducts and the paging state stay as they are.
        /// </summary>
        public void Clear()
        {
            foreach (var p in productUIEntries)
            {
                GameObject.Destroy(p.gameObject);
            }

            productUIEntries.Clear();
            currentProduct = null;
        }

        protected void CreateProductEntry(Product p, ScreenElementsAnimationController parentTx)
        {
            // The clone starts inactive like the prefab, so it is switched on, parented under the
            // given animation controller, and its scale is reset to 1 after reparenting.
            var entry = (ProductUIEntry)GameObject.Instantiate(uiEntryPrefab);
            entry.gameObject.SetActive(true);
            entry.transform.SetParent(parentTx.transform);
            entry.transform.localScale = Vector3.one;
            entry.Product = p;
            entry.OnToggled += OnProductToggled;

            productUIEntries.Add(entry);
        }

        /// <summary>
        /// Clamps at the first page; the page is rebuilt even when the index did not move.
        /// </summary>
        protected void OnLastPage()
        {
            pageIdx--;

            if (pageIdx < 0)
            {
                pageIdx = 0;
            }

            SetPagingPanel();
            CreatePage();
        }

        /// <summary>
        /// Clamps at the last page, pageCount - 1: with 3 pages, pageIdx 2 stays 2, and the page is
        /// still rebuilt.
        /// </summary>
        protected void OnNextPage()
        {
            pageIdx++;

            if (pageIdx >= pageCount)
            {
                pageIdx = pageCount - 1;
            }

            SetPagingPanel();
            CreatePage();
        }

        /// <summary>
        /// With no subscriber to OnProductSelected nothing happens here, and currentProduct is not
        /// updated either. Toggling on makes the entry current and turns every other entry off, so
        /// at most one stays on. Toggling off reports the first entry still on, or null if none is.
        /// </summary>
        private void OnProductToggled(ProductUIEntry p, bool toggled)
        {
            if (OnProductSelected != null)
            {
                if (toggled)
                {
                    currentProduct = p;
                    OnProductSelected(p.Product);
                    foreach (ProductUIEntry e in productUIEntries)
                    {
                        if (e != p)
                        {
                            e.SetToggleActive(false);
                        }
                    }
                }
                else
                {
                    currentProduct = null;
                    foreach (ProductUIEntry e in productUIEntries)
                    {
                        if (e.IsToggled)
                        {
                            OnProductSelected(e.Product);
                            return;
                        }
                    }

                    OnProductSelected(null);
                }
            }
        }

        /// <summary>
        /// Showing needs a current entry and affects only that one; hiding clears the loaders on
        /// every entry.
        /// </summary>
        public void ShowLoaderForActiveItem(bool show)
        {
            if (show && currentProduct != null)
            {
                currentProduct.ShowLoader(true);
            }
            else if (!show)
            {
                foreach (var entry in productUIEntries)
                {
                    entry.ShowLoader(false);
                }
            }
        }
    }
}
