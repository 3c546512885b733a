/*
 * Runs the in-game shop view, which lists products by category, shows details for the selected
 * product and raises events when the player buys a product or confirms a promotion code. Show
 * hooks up the category panel, products panel, buttons and connection listener, then opens either
 * a product chosen earlier through GotoProduct or the Coins category. ShowCategory loads a
 * category through ShopContentController, and selecting a product refreshes the infobox and buy
 * button through EnableButtons. Hide removes the listeners that Show added and resets the current
 * category, and ShopController is called to hide the shop when the connection drops.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;
using GameHub.Screens;

using Common.Net;
using Common.Screens.Overlay;
using Common.Unity.Utilities;
using GameHub.Misc.ScreenAnimation;

namespace Common.Shop
{
  public class ShopScreen : BaseMainMenuScreen
  {
    /// <summary>
    /// Scene references, fetched from the screen instance in every Show; every other method depends
    /// on them.
    /// </summary>
    public ShopReferences refs;

    /// <summary>
    /// Category last requested. ShowCategory skips a request for the same value, and Hide resets
    /// this to None so the default category loads again on the next Show.
    /// </summary>
    private ProductCategoryEnum currentCategory = ProductCategoryEnum.None;

    /// <summary>
    /// Product last reported by the products panel. EnableButtons only shows product details while
    /// this is non-null.
    /// </summary>
    private Product selectedProduct = null;

    /// <summary>
    /// Set by GotoProduct and consumed once by the next Show, which then clears both fields.
    /// </summary>
    private ProductCategory preselectedCategory = null;
    private string preselectedProductId = String.Empty;

    public ShopScreen()
    {
    }

    public event Action<Product> OnBuyProductClicked;

    public event Action<string> PromotionConfirmedClickedEvent;

    public void SetRenderTexture(Texture renderTexture)
    {
      if (refs != null)
      {
        refs.background.texture = renderTexture;
      }
    }

    public void SetupCategories(List<ProductCategoryEnum> categories)
    {
      refs.categoriesPanel.Setup(categories);
    }

    public void UpdateGold()
    {
      if (refs.goldText != null)
      {
        PlayerDetails pd = Common.Net.CommonNetworking.Instance.LocalPlayer.Details;
        // Shows "-" while the local player's details are not available; the same rule applies to
        // tickets below.
        string goldText = pd != null ? pd.GoldAmount.ToString() : "-";
        refs.goldText.text = goldText;
      }
    }

    public void UpdateTickets()
    {
      if (refs.ticketsText != null)
      {
        PlayerDetails pd = Common.Net.CommonNetworking.Instance.LocalPlayer.Details;
        string ticketsText = pd != null ? pd.TicketsAmount.ToString() : "-";
        refs.ticketsText.text = ticketsText;
      }
    }

    /// <summary>
    /// Listeners and the initial category are set up inside the callback, which uses refs; refs is
    /// assigned only after base.Show returns, so this relies on base.Show running the callback
    /// later, not during the call.
    /// </summary>
    public override void Show(Action onDone = null)
    {
      base.Show(() =>
      {
        CommonNetworking.Instance.Connection.OnConnectionChanged += CloseShopWhileOffline;

        refs.categoriesPanel.OnCategoryClicked += this.ShowCategory;
        refs.productsPanel.OnProductSelected += this.OnProductSelected;

        refs.buyProductButton.onClick.AddListener(this.OnBuyProduct);
        refs.viewProductButton.onClick.AddListener(this.OnViewProduct);
        refs.promotionButton.onClick.AddListener(this.OnPromotionClicked);
        refs.promotionCancelButton.onClick.AddListener(this.OnPromotionCancelClicked);
        refs.promotionConfirmButton.onClick.AddListener(this.OnPromotionConfirmedClicked);

        if (refs.screenAnimator != null)
        {
          refs.screenAnimator.SetTrigger("show");
        }

        refs.buyProductPrice.SetActive(false);

        if (refs.shopInfobox != null)
        {
          refs.shopInfobox.Hide();
        }

        this.UpdateGold();
        this.UpdateTickets();
        // The buy, price and view controls stay hidden until a product is selected.
        this.EnableButtons(false);

        // Pre-select category + product
        if (preselectedCategory != null)
        {
          // Once the products panel has shown the preselected category, the main menu's shop
          // button is made clickable again and the controller's hide events are registered, as
          // ShowCategory also does.
          refs.productsPanel.Show(preselectedCategory, () => 
            {
              var screen = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<GameHub.MainMenuScreen>("MainMenu");
              screen.SetShopButtonInteractable(true);
              MonoBehaviourSingleton<ShopController>.Instance.RegisterHideEvents();
            });
          refs.productsPanel.SelectProductEntry(preselectedProductId, preselectedCategory);
          this.EnableButtons(true);
          // Clearing the preselection makes later Show calls fall back to the default category
          // unless GotoProduct runs again.
          preselectedCategory = null;
          preselectedProductId = String.Empty;
        }
        else
        {
          // Default category
          this.ShowCategory(ProductCategoryEnum.Coins);
        }

        if (refs.promotionSpacing)
        {
          refs.promotionSpacing.transform.SetAsLastSibling();
        }
        // Moves the promotion spacing and the promotion button's parent to the end of their
        // parents' child lists, so they come last in layout and draw order.
        refs.promotionButton.transform.parent.SetAsLastSibling();

        foreach (ScreenElementsAnimationController embeddedAnimation in refs.animationControllers)
        {
          embeddedAnimation.Show();
        }

        TrySend(onDone);
      });

      // Fetched on every Show because the screen instance is obtained through base.Show.
      refs = this.screenInstance.GetComponentInChildren<ShopReferences>();

      refs.productsPanel.Clear();
      // Clears old product entries and loaders left from an earlier visit before the show callback
      // fills the screen again.
      this.HideLoaders();
    }

    /// <summary>
    /// Subscribed for as long as the screen is shown. Losing the connection hides the whole shop
    /// through its controller.
    /// </summary>
    private void CloseShopWhileOffline(bool isOnline)
    {
      if (!isOnline)
      {
        MonoBehaviourSingleton<ShopController>.Instance.Hide();
      }
    }

    /// <summary>
    /// Plays the hide animation of each embedded controller and passes onDone to the products
    /// panel's hide.
    /// </summary>
    public void HideControllers(Action onDone = null)
    {
      foreach (ScreenElementsAnimationController embeddedAnimation in refs.animationControllers)
      {
        embeddedAnimation.Hide();
      }

      refs.productsPanel.Hide(onDone);
    }

    public override void Hide(Action onDone = null)
    {
      // Without this reset, showing the shop again would skip loading the default category,
      // because ShowCategory ignores its current value.
      currentCategory = ProductCategoryEnum.None;

      CommonNetworking.Instance.Connection.OnConnectionChanged -= CloseShopWhileOffline;
      refs.promotionButton.onClick.RemoveListener(this.OnPromotionClicked);
      refs.promotionCancelButton.onClick.RemoveListener(this.OnPromotionCancelClicked);
      refs.promotionConfirmButton.onClick.RemoveListener(this.OnPromotionConfirmedClicked);

      if (refs.screenAnimator != null)
      {
        refs.screenAnimator.SetTrigger("hide");
      }

      refs.categoriesPanel.OnCategoryClicked -= this.ShowCategory;
      refs.productsPanel.OnProductSelected -= this.OnProductSelected;
      refs.buyProductButton.onClick.RemoveListener(this.OnBuyProduct);
      refs.viewProductButton.onClick.RemoveListener(this.OnViewProduct);

      base.Hide(onDone);
    }

    // Pre-select category + product
    public void GotoProduct(Product product, ProductCategory productCategory)
    {
      // Call before Show. Setting currentCategory here makes ShowCategory ignore a request for
      // this same category.
      this.preselectedCategory = productCategory;
      this.currentCategory = product.Category;
      this.preselectedProductId = product.Id;
    }

    public void UpdateProductEntry(Product p)
    {
      refs.productsPanel.UpdateProductEntry(p);
    }

    private void EnableButtons(bool enableButtons = true)
    {
      // The infobox must show the product first, because OwnAllProducts is read from it
      // afterwards.
      if (enableButtons && selectedProduct != null)
      {
        bool ownsAll = false;

        refs.shopInfobox.Show(selectedProduct);
        ownsAll = refs.shopInfobox.OwnAllProducts;

        // Example: AlreadyBought false, OwnAllProducts false and IsPurchasable true show the buy
        // button and its price; any one of these failing hides both.
        bool buyButtonActive =
          selectedProduct != null && selectedProduct.AlreadyBought == false && ownsAll == false && selectedProduct.IsPurchasable == true;

        refs.buyProductButton.gameObject.SetActive(buyButtonActive);
        refs.buyProductPrice.SetActive(buyButtonActive);
        refs.buyProductPriceLabel.text = selectedProduct.Price.ToString();
        
        // The view button is hidden on every path.
        refs.viewProductButton.gameObject.SetActive(false);
      }
      else
      {
        refs.buyProductPrice.SetActive(false);
        refs.buyProductButton.gameObject.SetActive(false);
        refs.viewProductButton.gameObject.SetActive(false);

        if (refs.shopInfobox != null)
        {
          refs.shopInfobox.Hide();
        }
      }
    }

    private void OnViewProduct()
    {
    }

    private void OnBuyProduct()
    {
      if (OnBuyProductClicked != null)
      {
        // The listener receives selectedProduct, which can be null if no product has been
        // selected.
        this.OnBuyProductClicked(selectedProduct);
      }

      // The active item's loader stays visible until HideLoaders is called.
      refs.productsPanel.ShowLoaderForActiveItem(true);
    }

    public void HideLoaders()
    {
      refs.productsPanel.ShowLoaderForActiveItem(false);
      refs.promoLoaderAnimation.SetActive(false);
    }

    private void OnPromotionConfirmedClicked()
    {
      if (PromotionConfirmedClickedEvent != null)
      {
        this.PromotionConfirmedClickedEvent.Invoke(refs.promotionInputField.text);
      }

      refs.promotionOverlay.gameObject.SetActive(false);
      // The promotion loader stays visible until HideLoaders is called. The back button, disabled
      // while the overlay was open, is enabled again.
      refs.promoLoaderAnimation.SetActive(true);
      BackButtonHandler.IsBackButtonEnabled = true;
    }

    private void OnPromotionCancelClicked()
    {
      refs.promotionOverlay.gameObject.SetActive(false);
      BackButtonHandler.IsBackButtonEnabled = true;
    }

    private void OnPromotionClicked()
    {
      // With no connection, a window overlay only tells the player the feature is unavailable, and
      // its confirm action closes that overlay.
      if (!Common.Net.CommonNetworking.Instance.Connection.IsConnected)
      {
        OverlaySetup overlay = OverlaySetup.CreateSimple(
          Common.Screens.Overlay.OverlayType.MAINMENU,
          (string)new LString("offline_not_available"),
          (string)new LString("connection_problems_headline")
        );
        overlay.ButtonNaming = Common.Screens.Overlay.ButtonNaming.OK_CANCEL;
        overlay.ConfirmAction = () => 
        {
          Common.Screens.OverlayGenerator.Instance.HideOverlays(Common.Screens.Overlay.OverlayLayer.WINDOW, this);
        };

        Common.Screens.OverlayGenerator.Instance.EnqueueOverlay(
          Common.Screens.Overlay.OverlayLayer.WINDOW,
          this,
          overlay);
      }
      else if (Common.Net.CommonNetworking.Instance.Authentication.AuthType != Net.AuthenticationType.Credentials)
      {
        // A player who is not signed in with credentials leaves the shop and is sent to the
        // WannaLogin menu state.
        Hide();
        (UnityGameBase.Game.Instance as GameRoot).SetActiveMenuState(GameHub.States.GameHubMenuStates.WannaLogin.ToString());
      }
      else
      {
        refs.promotionOverlay.gameObject.SetActive(true);
        // The back button stays disabled until the overlay's confirm or cancel handler enables it
        // again.
        BackButtonHandler.IsBackButtonEnabled = false;
      }
    }

    private void OnProductSelected(Product p)
    {
      this.selectedProduct = p;
      this.EnableButtons(true);
    }

    private void ShowCategory(ProductCategoryEnum cat)
    {
      // Repeated clicks on the category already shown do nothing.
      if (cat != currentCategory)
      {
        currentCategory = cat;
        EnableButtons(false);

        MonoBehaviourSingleton<ShopContentController>.Instance.GetCategory(cat, (c) =>
        {
          // A missing category or one with no products shows the panel's no-content state instead
          // of a list.
          if (c == null || c.Products.Count == 0)
          {
            refs.productsPanel.ShowNoContentLoaded();
          }
          else
          {
            refs.productsPanel.Show(c, () =>
            {
              var screen = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<GameHub.MainMenuScreen>("MainMenu");
              screen.SetShopButtonInteractable(true);
              MonoBehaviourSingleton<ShopController>.Instance.RegisterHideEvents();
            });
          }
        });
      }
    }

    public void UpdateCurrentCategory()
    {
      // Fetches currentCategory again and refreshes the entries on the products panel without
      // rebuilding the screen.
      MonoBehaviourSingleton<ShopContentController>.Instance.GetCategory(currentCategory, (c) =>
      {
        refs.productsPanel.UpdateProducts(c);
      });
    }
  }
}
