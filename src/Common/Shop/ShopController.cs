/*
 * Drives the shop screen's lifecycle and its purchases from the main menu. Screens are looked up
 * on the first scene change. After that, a shop click or a Goto call leads to Show, which plays
 * the screen and the optional desktop background and subscribes the buy and promotion handlers.
 * Hide removes those subscriptions and chains the controller, background and screen hide
 * animations before running shopExitCallback. The isActivated and isAnimating flags are shared by
 * all entry points to stop overlapping shows and hides. Purchases branch by category into an
 * external purchase overlay or a confirm dialog, and a successful result refreshes entries, shows
 * a ticker and sends an analytics event.
 */
using Common.AvatarSetup;
using Common.Net;
using Common.Promotion;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Utilities;
using GameHub;
using GameHub.Screens;
using GameHub.States;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using XUI = UnityGameBase.Core.XUI;

namespace Common.Shop
{
    public class ShopController : MonoBehaviourSingleton<ShopController>
    {
        /// <summary>
        /// Only instantiated on desktop; elsewhere shopBackground stays null and every background
        /// step is skipped.
        /// </summary>
        public GameObject ShopBackgroundDesktopPrefab;
        [HideInInspector]
        public ShopBackgroundController shopBackground;

        /// <summary>
        /// Static and reused: it is cleared and refilled for each shopBuy event rather than
        /// allocated per purchase.
        /// </summary>
        private static Dictionary<string, object> analyticsDict = new Dictionary<string, object>();

        private ShopScreen screen;
        private MainMenuScreen mainMenuScreen;

        /// <summary>
        /// Invoked at the end of each animated Hide, and directly when Hide runs while the shop is
        /// already closed; ResetScreenSettings is added to it on the first scene change.
        /// </summary>
        public Action shopExitCallback;

        /// <summary>
        /// isActivated is true from Show until Hide; isAnimating is true while a show or hide
        /// transition runs. Together they gate Show, Hide, OnCloseShop and OnShopClicked.
        /// </summary>
        private bool isActivated;
        private bool isAnimating;
        /// <summary>
        /// Set by GotoSetCollection and GotoExpansion just before Show, which then jumps to this
        /// product in this category.
        /// </summary>
        private Product preselectedProduct;
        private ProductCategory preselectedCategory;

        public event Action<Promotion.Promotion> PromotionCodeUnlockedEvent;

        /// <summary>
        /// Subscribes to resolution and scene changes; the background is created inactive and is
        /// enabled only by its own Show.
        /// </summary>
        void Start()
        {
            if(GameRoot.IsDesktop())
            {
                shopBackground = (Instantiate(ShopBackgroundDesktopPrefab, transform) as GameObject).GetComponent<ShopBackgroundController>();
                shopBackground.gameObject.SetActive(false);
            }

            ResolutionChangedDetector.ResolutionChangedEvent += UpdateBackgroundTexture;
            Game.Instance.sceneTransition.SceneHasChanged += OnSceneChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            ResolutionChangedDetector.ResolutionChangedEvent -= UpdateBackgroundTexture;

            // Game.Instance may already be gone during teardown, so the scene subscription is
            // removed only while it still exists.
            if(Game.Instance != null)
            {
                Game.Instance.sceneTransition.SceneHasChanged -= OnSceneChanged;
            }
        }

        private void OnSceneChanged(NextScene scene)
        {
            // Screens are resolved lazily on the first scene change, once the XUI screens exist;
            // the null check keeps the shop click and exit callback from being subscribed twice.
            if(screen == null)
            {
                screen = XUI.ScreenManager.Instance.GetScreen<ShopScreen>("ShopScreen");
                mainMenuScreen = XUI.ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
                mainMenuScreen.ShopClickEvent += OnShopClicked;

                shopExitCallback += ResetScreenSettings;
            }

            // Hides unless the shop is closed but still animating, i.e. a hide is already in
            // progress; when the shop is closed and idle, Hide just runs shopExitCallback.
            if (isActivated || !isAnimating)
            {
                Hide();
            }
        }

        private void HideGamesPanel()
        {
            MainMenu.Instance.ShowGamesPanel(false, null);
        }

        private void ShowGamesPanel()
        {
            MainMenu.Instance.ShowGamesPanel(true, null);
        }

        private void ResetScreenSettings()
        {
            ScreenSettingsCollection.ApplyCurrentStateSettings();
        }

        public void Show()
        {
            // Returning early keeps the buy and promotion handlers below from being subscribed
            // more than once per Hide, which removes each of them once.
            if (isActivated)
            {
                return;
            }

            isActivated = true;
            isAnimating = true;

            // Outside the main menu the menu buttons and screen settings are left untouched.
            if(SceneHelper.IsInMainMenu)
            {
                MainMenu.Instance.SetPlayerAndShopInteractable(false);
                ScreenSettingsCollection.ApplyScreenSettings(GameHubMenuStates.Shop.ToString());
            }

            screen.Show(delegate()
            {
                // Hide may have run while the show animation played, so the background is shown
                // only if the shop is still active.
                if(isActivated)
                {
                    if (shopBackground != null)
                    {
                        shopBackground.Show(() =>
                        {
                            // The 3D menu scene is switched off only after the background covers
                            // it; without a background, isAnimating is cleared at once and the
                            // scene stays on.
                            MainMenu.Instance.Animations.Enable3dScene(false, false);
                            isAnimating = false;
                        });
                    }
                    else
                    {
                        isAnimating = false;
                    }

                    UpdateBackgroundTexture();
                }
            });

            screen.OnBuyProductClicked += OnBuyProductCallback;
            screen.PromotionConfirmedClickedEvent += OnPromotionClicked;

            // Categories are fetched asynchronously and handed to the screen's SetupCategories
            // when they are available.
            ShopContentController.Instance.GetAllCategories(screen.SetupCategories);

            //if the shop content provides a preselected product to go to
            if (preselectedProduct != null)
            {
                screen.GotoProduct(preselectedProduct, preselectedCategory);
            }
        }

        /// <summary>
        /// Rebuilds the background's render texture and hands it to the screen; it also runs on
        /// every resolution change and does nothing when no background exists.
        /// </summary>
        private void UpdateBackgroundTexture()
        {
            if (shopBackground != null)
            {
                shopBackground.Setup();
                screen.SetRenderTexture(shopBackground.renderTexture);
            }
        }

        /// <summary>
        /// Adds the close paths: avatar click, back, exit and the hardware back button. Hide
        /// removes all of these subscriptions, so this must be called again after each Show for
        /// them to keep working.
        /// </summary>
        public void RegisterHideEvents()
        {
            MainMenuScreen mainmenu = XUI.ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
            mainmenu.AvatarClickEvent += OnCloseShop;

            screen.BackEvent += OnCloseShop;
            screen.ExitEvent += OnCloseShop;

            BackButtonHandler.Instance.AddListener(OnCloseShop, true);
        }

        /// <summary>
        /// Hides shop
        /// </summary>
        public void Hide()
        {
            // When the shop is closed no animation is needed, but callers still get
            // shopExitCallback, which also reapplies the current screen settings.
            if (!isActivated)
            {
                if(shopExitCallback != null)
                {
                    shopExitCallback();
                }

                return;
            }

            isActivated = false;
            isAnimating = true;

            MainMenuScreen mainmenu = XUI.ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
            mainmenu.AvatarClickEvent -= OnCloseShop;
            // The shop button stays disabled until HideSubscreens finishes, so the shop cannot be
            // reopened mid-animation.
            mainmenu.SetShopButtonInteractable(false);

            screen.OnBuyProductClicked -= OnBuyProductCallback;
            screen.PromotionConfirmedClickedEvent -= OnPromotionClicked;
            screen.BackEvent -= OnCloseShop;
            screen.ExitEvent -= OnCloseShop;

            if (SceneHelper.IsInMainMenu)
            {
                MainMenu.Instance.SetPlayerAndShopInteractable(true);
                ScreenSettingsCollection.ApplyCurrentStateSettings();
            }

            MainMenu.Instance.Animations.Enable3dScene(true, true);

            // The hide chain runs in this order: controllers, then isAnimating is cleared, then
            // the background, then the screen itself and finally the exit callback. isAnimating is
            // therefore already false before the background and screen hides finish.
            screen.HideControllers(delegate() 
            {
                isAnimating = false;
                
                if (shopBackground != null)
                {
                    shopBackground.Hide(()=>
                    {
                        HideSubscreens(mainmenu, shopExitCallback);
                    });
                }
                else
                {
                    HideSubscreens(mainmenu, shopExitCallback);
                }
            });

            BackButtonHandler.Instance.RemoveListener(OnCloseShop);
        }

        /// <summary>
        /// Last step of Hide: hides the shop screen, re-enables the shop button, restores the
        /// avatar and shop button on mobile in the main menu, then runs the callback passed from
        /// Hide.
        /// </summary>
        private void HideSubscreens(MainMenuScreen mainmenu, Action callback)
        {
            screen.Hide(delegate()
            {
                mainmenu.SetShopButtonInteractable(true);

                if (SceneHelper.IsInMainMenu && GameRoot.IsMobile())
                {
                    MainMenu.Instance.ShowAvatarAndShopButton(true);
                }

                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Finds the category holding the item's set collection and preselects the product whose Id
        /// equals item.SetCollectionId; if none matches, Find returns null and Show opens without
        /// jumping.
        /// </summary>
        public void GotoSetCollection(Item item, Action onShopExit)
        {
            ShopContentController.Instance.FindSetCollection(item.SetCollectionId, (categoryEnum, category) =>
            {
                preselectedProduct = category.Products.Find((product) => { return product.Id == item.SetCollectionId; });
                preselectedCategory = category;

                Show();
            });
        }

        /// <summary>
        /// Same pattern for expansions: the product Id must equal the enum name, e.g. an enum value
        /// named X matches product Id "X".
        /// </summary>
        public void GotoExpansion(ExpansionsEnum expansion)
        {
            ShopContentController.Instance.GetCategory(ProductCategoryEnum.Expansion, (ProductCategory category) =>
            {
                preselectedProduct = category.Products.Find((p) => { return p.Id == expansion.ToString(); });
                preselectedCategory = category;

                Show();
            });
        }

        private void OnBuyProductCallback(Product p)
        {
            // Offline: only an information overlay is shown and nothing is bought.
            if (!CommonNetworking.Instance.Connection.IsConnected)
            {
                OverlaySetup setup = OverlaySetup.CreateSimple(OverlayType.MAINMENU,new LString("offline_not_purchasable"), new LString("connection_problems_headline"));
                setup.ButtonNaming = ButtonNaming.OK_CANCEL;

                setup.ConfirmAction = () =>
                {
                    OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
                };

                OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);

                return;
            }
            
            // Any auth type other than Credentials closes the shop and switches to the login menu
            // state instead of buying.
            if(CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.Credentials)
            {
                Hide();
                (Game.Instance as GameRoot).SetActiveMenuState(GameHubMenuStates.WannaLogin.ToString());
                return;
            }
            
            BuyProduct(p);
        }

        private void BuyProduct(Product p, Action<bool> onPurchased = null)
        {
            if (p == null)
            {
                return;
            }

            // Coins go through the external purchase overlay; every other category gets an in-game
            // confirm dialog.
            if (p.Category == ProductCategoryEnum.Coins)
            {
                BuyExternal(p, onPurchased);
            }
            else
            {
                BuyInternal(p, onPurchased);
            }
        }

        private void BuyExternal(Product p, Action<bool> onPurchased = null)
        {
            // This local shadows the shop screen field, hence this.screen below for the shop's
            // loaders.
            ShopPurchaseOverlayScreen screen = XUI.ScreenManager.Instance.GetScreen<ShopPurchaseOverlayScreen>("ShopPurchaseOverlayScreen");
            screen.ShowAsOverlay((result) =>
            {
                if(result)
                {
                    FinalizePurchase(p, onPurchased);
                }
                else
                {
                    // A declined or failed external purchase only clears the shop's loading
                    // indicators.
                    this.screen.HideLoaders();
                }
            });
        }

        private void BuyInternal(Product p, Action<bool> onPurchased = null)
        {
            LString header = new LString("charactercustomization_confirm_headline");
            // Localized text with the product name and price filled in, converted to a string.
            string text = new LString("charactercustomization_purchase_item_text").Params(p.Name, p.Price);

            Action onBuyAction = () =>
            {
                FinalizePurchase(p, onPurchased);
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
            };

            Action onCancelAction = () =>
            {
                screen.HideLoaders();
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
            };

            OverlaySetup setup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, text, header, onBuyAction, onCancelAction);
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
        }

        private void FinalizePurchase(Product p, Action<bool> onPurchased = null)
        {
            // Requests the purchase from the shop content; the callback receives the resulting
            // products, or null on failure.
            ShopContentController.Instance.Purchase(p, delegate(List<Product> resultProduct)
            {
                screen.HideLoaders();

                // onPurchased gets true for any non-null list, even an empty one, while the
                // refresh below needs at least one product.
                onPurchased?.Invoke((resultProduct != null));

                if (resultProduct != null && resultProduct.Count > 0)
                {
                    foreach(Product prod in resultProduct)
                    {
                        screen.UpdateProductEntry(prod);
                    }

                    screen.UpdateCurrentCategory();

                    string text = new LString("shop_successful_bought").Params(p.Name);

                    // Boosters get the xpboost header and pass true as the fourth ticker argument;
                    // all other categories use the premium header and false.
                    if (p.Category == ProductCategoryEnum.Booster)
                    {
                        LString header = new LString("xpboost");
                        MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(header, text, null, true, false);
                    }
                    else
                    {
                        LString header = new LString("shop_premium_bought");
                        MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(header, text, null, false, false);
                    }


                    // Gold and tickets are redrawn only after the player details return from the
                    // server.
                    CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer(resp =>
                    {
                        screen.UpdateGold();
                        screen.UpdateTickets();
                    });

                    SendAnalyticsShopBuy(p);
                }
            });
        }

        /// <summary>
        /// Maps a code result to localized texts; a result not listed in the switch keeps its enum
        /// name as the text.
        /// </summary>
        private void GetLocaForCodeResult(PromotionCodeResults result, out string header, out string text)
        {
            header = new LString("promotion_code_entry_result_header");
            text = result.ToString();

            switch (result)
            {
                case PromotionCodeResults.SUCCESSFULL_ACTIVATION: text = new LString("promotion_code_entry_result_successfull_activation"); break;
                case PromotionCodeResults.ALREADY_ACTIVATED:      text = new LString("promotion_code_entry_result_already_activated"); break;
                case PromotionCodeResults.UNKNOWN_ERROR:          text = new LString("promotion_code_entry_result_unknown_errror"); break;
                case PromotionCodeResults.KEY_NOT_EXISTS:         text = new LString("promotion_code_entry_result_key_not_exists"); break;
                case PromotionCodeResults.KEY_IS_NOT_VALID:       text = new LString("promotion_code_entry_result_key_is_not_valid"); break;
            }
        }

        private void OnPromotionClicked(string val)
        {
            PromotionManager.Instance.ActivatePromotionCode(val, (result, promotion) =>
            {
                OnCodeInputResult(result, promotion);
            });
        }

        /// <summary>
        /// The loaders are hidden before the result overlay is queued.
        /// </summary>
        private void OnCodeInputResult(PromotionCodeResults result, Promotion.Promotion promotion)
        {
            string header;
            string text;
            GetLocaForCodeResult(result, out header, out text);


            screen.HideLoaders();

            // Confirming raises PromotionCodeUnlockedEvent with the promotion for every result,
            // not only a successful activation; no cancel action is passed.
            OverlaySetup setup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, text, header, () => 
            {
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this); 

                if(PromotionCodeUnlockedEvent != null)
                {
                    PromotionCodeUnlockedEvent(promotion);
                }
            }, null);

            setup.ButtonNaming = ButtonNaming.OK_CANCEL;

            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);

            // Player details are refreshed without a callback, so the screen's gold and tickets
            // are not redrawn here.
            CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer();
        }

        /// <summary>
        /// Public purchase path for a single item, with its own confirm dialog; a null item is
        /// ignored. Unlike FinalizePurchase, any non-null result refreshes the entries, and the
        /// ticker shows the item's sprite; gold, tickets and analytics are not updated.
        /// </summary>
        public void BuyItem(Item i, Action<bool> onPurchased = null)
        {
            if (i == null)
            {
                return;
            }

            LString header = new LString("charactercustomization_confirm_headline");
            string text = new LString("charactercustomization_purchase_item_text").Params(i.Name, i.Price);

            //show confirm dialog and handle button confirm and cancel events
            Action onBuyAction = () =>
            {
                ShopContentController.Instance.Purchase(i, delegate(List<Product> resultProduct)
                {
                    if (onPurchased != null)
                    {
                        onPurchased(resultProduct != null);
                    }

                    if(resultProduct != null)
                    {
                        foreach (Product prod in resultProduct)
                        {
                            screen.UpdateProductEntry(prod);
                        }

                        screen.UpdateCurrentCategory();

                        LString bonusHeader = new LString("shop_premium_bought");
                        string bonusText = new LString("shop_successful_bought").Params(i.Name);

                        MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(bonusHeader, bonusText, i.Sprite, false, false);
                    }
                });

                // The confirm overlay is hidden right after the purchase request is sent, before
                // its result arrives.
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
            };

            Action onCancelAction = () =>
            {
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
            };

            OverlaySetup setup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, text, header, onBuyAction, onCancelAction);
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
        }

        private void OnShopClicked()
        {
            // Offline: the only button just closes the overlay.
            if (!CommonNetworking.Instance.IsConnected)
            {
                LString header = new LString("you_are_offline");
                LString text = new LString("offline_not_purchasable");

                Action onCancelAction = () =>
                {
                    OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
                };

                OverlaySetup setup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, text, header, onCancelAction, null);
                OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
            }
            else
            {
                // Only Anonymous is sent to login here, whereas buying requires Credentials.
                if (CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Anonymous)
                {
                    (Game.Instance as GameRoot).SetActiveMenuState(GameHubMenuStates.WannaLogin.ToString());
                    return;
                }

                // Acts as a toggle. An open, idle shop is hidden by OnCloseShop, which sets
                // isAnimating, so Show is skipped. A closed, idle shop is shown. During any
                // animation nothing happens.
                OnCloseShop();
                
                if (!isActivated && !isAnimating)
                {
                    Show();
                }
            }
        }

        private void OnCloseShop()
        {
            // Close requests during a show or hide transition are ignored rather than queued.
            if(isAnimating)
            {
                return;
            }

            if (isActivated)
            {
                Hide();
            }
        }

        private void SendAnalyticsShopBuy(Product product)
        {
            analyticsDict.Clear();
            analyticsDict.Add("item", product.Id);
            Analytics.CustomEvent("shopBuy", analyticsDict);
        }
    }
}
