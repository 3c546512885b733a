/*
 * Shows one Product as a toggleable shop tile and loads its icon from an asset bundle. Assigning
 * Product runs Setup, which fills texts, tooltip, badges and frame styling, and starts Load when
 * ShopContentController.Instance exists. Load requests the texture with up to three tries;
 * OnLoaderReady retries errors other than 404 and sets the icon sprite on success. OnToggled
 * reports only user selections: sendEvents is cleared around changes made by code, and a user's
 * attempt to switch the tile off is turned back on.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using System;
using Bundles;

namespace Common.Shop
{
	public class ProductUIEntry : MonoBehaviour 
	{
    const int MAX_DOWNLOAD_TRIES = 3;

    [SerializeField]
    private Toggle toggle;

    [SerializeField]
    private LocalizedTextComponent productName;

    [SerializeField]
    private LocalizedTextComponent price;

    [SerializeField]
    private GameObject pricePanel;

    [SerializeField]
    private GameObject notPurchasableGO;

    [SerializeField]
    private LocalizedTextComponent notPurchasableText;

    [SerializeField]
    private Common.Unity.UI.ToolTips.ToolTipComponentUI tooltip;

    [SerializeField]
    Image icon;

    [SerializeField]
    Image background;

    [SerializeField]
    Image frame;

    [SerializeField]
    Image highlight;

    [SerializeField]
    private Image bundleBadge;

    [SerializeField]
    Image ownedIcon;

    [SerializeField]
    private GameObject loaderAnimation;

    private Product product;

    /// <summary>
    /// Together with loadingProduct, this tells Load which product's request is in flight so a
    /// repeated call for the same product is ignored.
    /// </summary>
    private bool isLoading = false;
    private Product loadingProduct;
    /// <summary>
    /// Counts attempts across retries and is reset only after a successful load.
    /// </summary>
    private int downloadTriesCount = 0;

    /// <summary>
    /// False while code changes the toggle, so OnClick ignores those changes.
    /// </summary>
    private bool sendEvents = true;

    public event Action<ProductUIEntry, bool> OnToggled;

    public bool IsToggled {
      get 
      { 
        return this.toggle.isOn; 
      }
    }

    public Product Product
    {
      get { return this.product; }
      set
      {
        this.product = value;
        this.Setup();
      }
    }

    void Awake()
    {
      this.toggle.onValueChanged.AddListener(OnClick);
    }

    void Setup()
    {
      this.productName.text = this.Product.Name;
      
      if(this.Product.Category == ProductCategoryEnum.Coins)
      {
        // Coins show the price followed by the currency, e.g. "500" + " " + Currency; every other
        // category shows the price alone.
        this.price.text = this.Product.Price.ToString() + " " + this.Product.Currency;
      }
      else
      {
        this.price.text = this.Product.Price.ToString();
      }

      
      // The locked notice appears only for items that are neither owned nor purchasable.
      this.notPurchasableGO.SetActive(!this.Product.AlreadyBought  && !this.Product.IsPurchasable);
      this.notPurchasableText.text = this.Product.NotPurchasableReason;
      this.pricePanel.SetActive(!this.Product.AlreadyBought);
      // Events are suppressed so resetting the toggle to off does not reach OnClick as a user
      // deselect, which would switch it back on.
      this.sendEvents = false;
      this.toggle.SetToggleIsOn(false, true);
      this.sendEvents = true;
      if(this.tooltip != null)
      {
        this.tooltip.Text = this.Product.Description;
        if(!this.Product.IsPurchasable)
        {
          this.tooltip.Text += "\n\n" + this.Product.NotPurchasableReason;
        }
      }
      this.bundleBadge.enabled = this.Product.IsBundle;
      this.ownedIcon.enabled = this.Product.AlreadyBought;

      this.ShowLoader(false);

      // Styling is chosen in priority order: owned, then locked, then bundle, then normal. The
      // icon load is also started only inside this branch.
      if(ShopContentController.Instance != null)
      {
        if(this.Product.AlreadyBought)
        {
          this.frame.sprite = ShopContentController.Instance.Mapping.GetFrame(FrameState.Owned);
          this.background.sprite = ShopContentController.Instance.Mapping.normalBackground;
          this.highlight.color = ShopContentController.Instance.Mapping.GetColor(FrameState.Owned);
        }
        else if(!this.Product.IsPurchasable)
        {
          this.frame.sprite = ShopContentController.Instance.Mapping.GetFrame(FrameState.Locked);
          this.background.sprite = ShopContentController.Instance.Mapping.inactiveBackground;
          this.highlight.color = ShopContentController.Instance.Mapping.GetColor(FrameState.Locked);
        }
        else if(this.Product.IsBundle)
        {
          this.frame.sprite = ShopContentController.Instance.Mapping.GetFrame(FrameState.Bundle);
          this.background.sprite = ShopContentController.Instance.Mapping.normalBackground;
          this.highlight.color = ShopContentController.Instance.Mapping.GetColor(FrameState.Bundle);
        }
        else
        {
          this.frame.sprite = ShopContentController.Instance.Mapping.GetFrame(FrameState.Normal);
          this.background.sprite = ShopContentController.Instance.Mapping.normalBackground;
          this.highlight.color = ShopContentController.Instance.Mapping.GetColor(FrameState.Normal);
        }

        this.Load();
      }
    }

    /// <summary>
    /// Starts at most one request per product at a time. Each call that passes the in-flight check
    /// uses up a try: with MAX_DOWNLOAD_TRIES of 3, three failed attempts raise the count to 3, and
    /// the next call logs an error instead of loading.
    /// </summary>
    public void Load()
    {
      if (isLoading && loadingProduct == Product)
      {
        return;
      }
      if (downloadTriesCount < MAX_DOWNLOAD_TRIES)
      {
        downloadTriesCount++;
        isLoading = true;
        Product requested = Product;
        loadingProduct = requested;
        Bundles.Loader.LoadBundle<Texture2D>(Product.AssetbundlePath, Product.Id, result =>
        {
          // The product is captured in requested so that a late result for a product this entry no
          // longer shows is dropped.
          if (requested == this.loadingProduct)
          {
            OnLoaderReady(result);
          }
        });
      }
      else
      {
        Debug.LogError("Failed loading " + Product.Id + " after " + MAX_DOWNLOAD_TRIES + " tries.");
      }
    }

    void OnLoaderReady(AssetBundleLoadingResult<Texture2D> loader)
    {
      // Cleared first so the retry below is not stopped by the in-flight check in Load.
      isLoading = false;
      if ((gameObject == null) || (Product == null) || (loader == null))
      {
        return;
      }
      if (loader.HasError)
      {
        // A 404 is treated as a missing bundle: it is logged without a retry and the try counter
        // is left as is.
        if (loader.Error.Contains("404"))
        {
          Debug.LogError("Item with name  " + loader.AssetBundleName + " does not exist: " + loader.Error);
        }
        else
        {
          Debug.LogWarning("Could not load " + loader.AssetBundleName + " due to error: " + loader.Error + ".... retrying to download.");
          // Each retry counts against MAX_DOWNLOAD_TRIES through Load.
          Load();
        }
      }
      else
      {
        downloadTriesCount = 0;
        // Builds a sprite covering the whole loaded texture, keeping the current icon's pivot
        // value.
        if (loader.LoadedAsset != null)
          this.icon.sprite = Sprite.Create(loader.LoadedAsset, new Rect(0, 0, loader.LoadedAsset.width, loader.LoadedAsset.height), this.icon.sprite.pivot);
      }
    }
      
    /// <summary>
    /// A user switching the tile off is reversed through SetToggleActive(true) and raises nothing,
    /// so OnToggled from clicks only ever reports true.
    /// </summary>
    private void OnClick(bool toggled)
    {
      if(!toggled && this.sendEvents)
      {
        this.SetToggleActive(true);
      }
      else if(this.sendEvents && this.OnToggled != null)
      {
        this.OnToggled(this, toggled);
      }
    }

    /// <summary>
    /// Changes the toggle without raising OnToggled; this is how callers switch a tile off, since a
    /// click cannot.
    /// </summary>
    public void SetToggleActive(bool toggled)
    {
      this.sendEvents = false;
      this.toggle.SetToggleIsOn(toggled, true);
      this.sendEvents = true;
    }

    public void ShowLoader(bool show)
    {
      this.loaderAnimation.SetActive(show);
    }
	}
}
