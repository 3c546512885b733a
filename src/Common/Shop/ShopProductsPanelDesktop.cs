/*
 * Desktop layout for the product panel: each page's entries are split between a top and a bottom
 * animated row, and the player pages with left and right buttons or with one toggle per page. The
 * number of entries per page depends on the screen's aspect ratio. Every page change hides both
 * rows, rebuilds the entries and then shows the rows again. SetPagingPanel keeps the buttons and
 * toggles matching pageIdx, muting toggle callbacks through sendEvents while it sets them.
 */
using System;
using GameHub.Misc.ScreenAnimation;
using UnityEngine;
using UnityEngine.Events;
using UnityGameBase.Core.XUI;

namespace Common.Shop
{
    public class ShopProductsPanelDesktop : ShopProductsPanelBase
    {
        [SerializeField]
        private Button leftButton;
        [SerializeField]
        private Button rightButton;
        [SerializeField]
        private Toggle pagingTogglePrefab;
        [SerializeField]
        private GameObject pagingPanel;
        [SerializeField]
        private ScreenElementsAnimationController topAnimationController;
        [SerializeField]
        private ScreenElementsAnimationController bottomAnimationController;
        [SerializeField]
        private int itemsPerPage16_9 = 6;
        [SerializeField]
        private int itemsPerPage4_3 = 4;
        
        public override void Awake()
        {
            base.Awake();
            pagingTogglePrefab.gameObject.SetActive(false);
            pagingPanel.SetActive(false);      
            // The buttons move one page back or forward.
            leftButton.onClick.AddListener(() =>
            {
                OnLastPage();
            });
            rightButton.onClick.AddListener(() =>
            {
                OnNextPage();
            });
        }

        protected override void ShowControllers(Action onDone = null)
        {
            bottomAnimationController.Show(null, false);
            topAnimationController.Show(onDone, false);
        }

        protected override int GetItemsPerPage()
        {
            // An aspect below 1.75 uses the 4:3 count: 4:3 is about 1.33 and 16:10 is 1.6, so both
            // take itemsPerPage4_3, while 16:9 at about 1.78 takes itemsPerPage16_9.
            float ratio = (float)Screen.width / Screen.height;
            return ratio < 1.75 ? itemsPerPage4_3 : itemsPerPage16_9;
        }

        public override void Show(ProductCategory cat, Action onDone = null)
        {
            base.Show(cat, onDone);

            // Covers the cases where base.Show returned early or found no products: the paging
            // panel and any toggles left from an earlier category are removed.
            if (cat == null || cat.Products == null || cat.Products.Count == 0)
            {
                pagingPanel.SetActive(false);
                RemoveAllToggles();
            }
        }

        public override void Hide(System.Action onDone = null)
        {
            // Animates out only when both rows are showing; otherwise onDone runs at once, which
            // lets CreatePage rebuild before the rows were ever shown. Only the top row's Hide
            // receives onDone.
            if (topAnimationController.IsShowing && bottomAnimationController.IsShowing)
            {
                bottomAnimationController.Hide(null);
                topAnimationController.Hide(onDone);
            }
            else
            {
                if (onDone != null)
                {
                    onDone();
                }
            }
        }

        protected override void CreatePage(Action onDone = null)
        {
            Hide(() =>
            {
                Clear();

                var currentTx = bottomAnimationController;

                // Page slice: with 6 per page and 14 products, page 2 runs from index 12 to 18,
                // cut to 14 by the count, so it holds items 12 and 13.
                int startIdx = pageIdx * itemsPerPage;
                int endIdx = startIdx + itemsPerPage;
                if (endIdx > allProducts.Count)
                {
                    endIdx = allProducts.Count;
                }

                // The row flips each time the index is a multiple of half a page. currentTx starts
                // at bottom, so with 6 per page items 0 to 2 go to the top row and 3 to 5 to the
                // bottom; page 1 starts at 6, again a multiple, and so begins on top.
                int itemSwitchCutoff = itemsPerPage / 2;
                for (var i = startIdx; i < endIdx; i++)
                {
                    var entry = allProducts[i];
                    if (i % itemSwitchCutoff == 0)
                    {
                        if (currentTx == topAnimationController)
                        {
                            currentTx = bottomAnimationController;
                        }
                        else
                        {
                            currentTx = topAnimationController;
                        }
                    }
                    CreateProductEntry(entry, currentTx);
                }

                // base.CreatePage only runs onDone; the rows are then shown without a callback.
                base.CreatePage(onDone);
                ShowControllers();
            });
        }

        public override void UpdateProducts(ProductCategory cat)
        {
            base.UpdateProducts(cat);

            // An empty refresh hides the paging panel and removes its toggles; otherwise the
            // paging panel is shown.
            bool anyProducts = cat.Products.Count > 0;
            pagingPanel.SetActive(anyProducts);
            if (!anyProducts)
            {
                RemoveAllToggles();
            }
        }

        public override void ShowNoContentLoaded()
        {
            base.ShowNoContentLoaded();
            
            pagingPanel.SetActive(false);
            RemoveAllToggles();
        }

        protected override void CreatePagingToggles()
        {
            base.CreatePagingToggles();
            
            // Paging is shown only when the products exceed one page, and no toggles are made for
            // one page or fewer.
            pagingPanel.SetActive(allProducts.Count > itemsPerPage);
            RemoveAllToggles();

            if (pageCount <= 1)
            {
                return;
            }

            for (int i = 0; i < pageCount; i++)
            {
                var toggle = GameObject.Instantiate(pagingTogglePrefab);
                toggle.gameObject.SetActive(true);
                // Clones sit beside the template under its parent, and only the first starts on.
                toggle.transform.SetParent(pagingTogglePrefab.transform.parent);
                toggle.transform.localScale = Vector3.one;
                toggle.SetToggleIsOn(i == 0, true);

                // Copied so that each listener keeps its own page number rather than sharing the
                // loop variable.
                int copyIdx = i;
                toggle.onValueChanged.AddListener((toggled) =>
                {
                    // A toggle turned on for another page switches to that page. All toggles are
                    // then set so that only this one is on, with sendEvents false so callbacks
                    // fired by those changes return at once.
                    if (sendEvents)
                    {
                        if (toggled && pageIdx != copyIdx)
                        {
                            pageIdx = copyIdx;
                            SetPagingPanel();
                            CreatePage();
                        }

                        sendEvents = false;
                        foreach (var t in pageToggles)
                        {
                            t.SetToggleIsOn(toggle == t, true);
                        }

                        sendEvents = true;
                    }
                });

                pageToggles.Add(toggle);
            }
        }

        private void RemoveAllToggles()
        {
            foreach (var toggle in pageToggles)
            {
                GameObject.Destroy(toggle.gameObject);
            }

            pageToggles.Clear();
        }

        protected override void SetPagingPanel()
        {
            base.SetPagingPanel();
            // Left shows after the first page and right before the last: with 3 pages, pageIdx 0
            // shows only right and pageIdx 2 shows only left.
            leftButton.gameObject.SetActive(pageIdx > 0);
            rightButton.gameObject.SetActive(pageIdx < pageCount - 1 && pageCount > 1);
            sendEvents = false;
            for (int i = 0; i < pageToggles.Count; ++i)
            {
                var t = pageToggles[i];
                t.SetToggleIsOn(i == pageIdx, true);
            }

            sendEvents = true;
        }
    }
}
