/*
 * Builds one toggle entry per shop category by cloning a hidden template that sits in the layout.
 * It re-raises a category event when an entry reports being selected. Setup destroys the entries
 * from any earlier call before cloning new ones, so it can be called repeatedly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Shop
{
    public class ShopCategoriesPanel : MonoBehaviour
    {
        public event Action<ProductCategoryEnum> OnCategoryClicked;

        [SerializeField] private ProductCategoryUIEntry productCategoryUIEntryPrefab;
        private List<ProductCategoryUIEntry> productCategoryUIEntries = new List<ProductCategoryUIEntry>();

        private void Awake()
        {
            // The template stays hidden so only clones appear, and Setup activates each clone
            // explicitly.
            productCategoryUIEntryPrefab.gameObject.SetActive(false);
        }

        public void Setup(List<ProductCategoryEnum> categories)
        {
            CleanUp();

            foreach (ProductCategoryEnum cat in categories)
            {
                ProductCategoryUIEntry entry = GameObject.Instantiate(productCategoryUIEntryPrefab);
                entry.transform.SetParent(productCategoryUIEntryPrefab.transform.parent);
                // Resets the scale after reparenting, because SetParent keeps world scale by
                // default and can leave a compensating local scale.
                entry.transform.localScale = Vector3.one;
                entry.Setup(cat);
                entry.gameObject.SetActive(true);
                entry.OnToggleClicked += CategorySelected;
                productCategoryUIEntries.Add(entry);
            }
        }

        private void CategorySelected(ProductCategoryUIEntry entry, bool selected)
        {
            // Deselection events are dropped, so only the newly selected category is reported.
            if (OnCategoryClicked != null && selected)
            {
                OnCategoryClicked(entry.Category);
            }
        }

        private void CleanUp()
        {
            foreach (ProductCategoryUIEntry entry in productCategoryUIEntries)
            {
                GameObject.Destroy(entry.gameObject);
            }

            productCategoryUIEntries.Clear();
        }
    }
}
