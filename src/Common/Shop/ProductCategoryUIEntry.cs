/*
 * Binds one shop category tab to its toggle. Setup stores the category, points every localized
 * label at a key derived from the category name, and forwards toggle changes through
 * OnToggleClicked together with this entry.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using System;
using Bundles;

namespace Common.Shop
{
  public class ProductCategoryUIEntry : MonoBehaviour 
	{
    private const string SHOP_CATEGORY_PREFIX = "shop_category_";

    [SerializeField]
    private Toggle toggle;

    [SerializeField]
    private LocalizedTextComponent[] catNames;

    public event Action<ProductCategoryUIEntry, bool> OnToggleClicked;

    public ProductCategoryEnum Category { get; private set; }

    public void Setup(ProductCategoryEnum category)
    {
      this.Category = category;

      // For example, Coins gives "shop_category_Coins", which the loop lowercases to
      // "shop_category_coins" for each label.
      string catToLocalize = SHOP_CATEGORY_PREFIX + category.ToString();
      foreach (LocalizedTextComponent tempCatName in catNames)
      {
        tempCatName.Key = catToLocalize.ToLower(); 
      }

      // Each Setup call adds another listener, so calling it twice on one entry raises
      // OnToggleClicked twice per change.
      toggle.onValueChanged.AddListener(delegate(bool toggled) 
      {
        if(OnToggleClicked != null)
          OnToggleClicked(this, toggled);
      });
    }
	}
}
