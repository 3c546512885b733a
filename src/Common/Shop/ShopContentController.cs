/*
 * Acts as the singleton front end for shop data, keeping a ShopContent cache of categories and
 * their products. When connected it fetches fresh data through the GameSparks sender, and
 * otherwise it falls back to the cache. Each server reply for a category replaces the cached entry
 * and saves the cache through ShopContentSerializer. Coin products also get their price and
 * currency from the PaymentController before the caller sees them, and coin purchases go through
 * that controller rather than the server. Other purchases, set-collection lookups and ticket
 * unlocks are forwarded to the sender.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using UnityEngine;
using Common.Unity.Utilities;
using UnityGameBase;
using Common.AvatarSetup;
using Thrift.Utilities;
using Common.Payment;

namespace Common.Shop
{
    public class ShopContentController : MonoBehaviourSingleton<ShopContentController>
    {
        public event Action<Error> ErrorEvent;

        /// <summary>
        /// Starts empty and is replaced wholesale when the saved file loads, so references taken
        /// earlier point to the discarded object.
        /// </summary>
        private ShopContent content;
        public ProductUIMapping Mapping { get { return mapping; } }
        [SerializeField] private ProductUIMapping mapping;

        protected override void Awake()
        {
            base.Awake();
            content = new ShopContent(new List<ProductCategoryEnum>(), new Dictionary<ProductCategoryEnum, ProductCategory>());
            //local shop data should already be loaded with the progress data when starting the game, so this might be redundant
            if (ShopContentSerializer.LocalShopContentExists())
            {
                // Loading can finish in a later frame, so calls made before then see the empty
                // content created above.
                ShopContentSerializer.LoadShopContent(content => this.content = content);
            }
        }

        public void FindSetCollection(string collectionId, Action<ProductCategoryEnum, ProductCategory> onDone)
        {
            CommonNetworking.Instance.GameSparksSender.SendGetListOfProductsForSetCollectionId(collectionId, onDone);
        }

        /// <summary>
        /// Answers through the callback, either at once from the cache or later from the server
        /// reply.
        /// </summary>
        public void GetCategory(ProductCategoryEnum cat, Action<ProductCategory> callback)
        {
            // Without any authentication the callback receives null instead of a category, so
            // callers must handle null.
            if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.None)
            {
                //send message to the server to update the list of available products
                if (!IsConnected())
                {
                    //fallback to a local cache
                    ProductCategory localShop;
                    if (content.ProductCategories.ContainsKey(cat))
                    {
                        localShop = content.ProductCategories[cat];
                    }
                    else
                    {
                        // An uncached category yields an empty product list rather than null.
                        localShop = new ProductCategory(cat, new List<Product>());
                    }

                    callback(localShop);
                }
                else
                {
                    CommonNetworking.Instance.GameSparksSender.SendGetListOfProducts(cat,
                        delegate (ProductCategory result)
                        {
                            // Remove then Add replaces any earlier entry, because Add alone would
                            // throw on an existing key.
                            content.ProductCategories.Remove(cat);
                            content.ProductCategories.Add(cat, result);
                            SaveShopContent();

                            // Coin prices are filled in only when payment is initialized, and
                            // otherwise the result is passed on unchanged.
                            if (result.Category == ProductCategoryEnum.Coins && MonoBehaviourSingleton<PaymentController>.Instance.IsInitialized)
                            {
                                List<String> productIDs = new List<String>();
                                foreach (Product product in result.Products)
                                {
                                    productIDs.Add(product.Id);
                                }

                                if (MonoBehaviourSingleton<PaymentController>.Instance == null)
                                {
                                    Debug.LogErrorFormat("No payment controller found, can't load product IDs.");
                                    callback(result);
                                    return;
                                }

                                MonoBehaviourSingleton<PaymentController>.Instance.GetProductsInfos(productIDs, delegate(Dictionary<string, ProductPriceInfo> response) {
                                    for (int i = 0; i < result.Products.Count; i++)
                                    {
                                        // Every product id must be in the response, because a
                                        // missing id makes the dictionary indexer throw and the
                                        // callback is then never called.
                                        result.Products[i].Price = response[result.Products[i].Id].Price;
                                        result.Products[i].Currency = response[result.Products[i].Id].Currency;
                                    }

                                    callback(result);
                                    // Saves again so the cache also holds the store prices written
                                    // above.
                                    SaveShopContent();
                                });
                            }
                            else
                            {
                                callback(result);
                            }
                        });
                }
            }
            else {
                callback(null);
            }
        }

        public void GetAllCategories(Action<List<ProductCategoryEnum>> callback)
        {
            // Categories come from the server only while the cached list is empty, and once it is
            // filled the cached list is returned without a refresh.
            if (content.Categories.Count > 0)
            {
                callback(content.Categories);
                return;
            }
            CommonNetworking.Instance.GameSparksSender.SendGetShopCategories(delegate (List<ProductCategoryEnum> list) {
                content.Categories = list;
                ShopContentSerializer.SaveShopContent(content, null);
                callback(list);
            });
        }

        private bool IsConnected()
        {
            return CommonNetworking.Instance.Connection.IsConnected;
        }

        public void Purchase(Item item, Action<List<Product>> callback)
        {
            CommonNetworking.Instance.GameSparksSender.SendBuyItem(item, callback);
        }

        public void Purchase(Product product, Action<List<Product>> callback)
        {
            // Coin purchases skip the server and go through the payment controller.
            if (product.Category == ProductCategoryEnum.Coins)
            {
                //process coin purchase in-house
                MonoBehaviourSingleton<PaymentController>.Instance.Purchase(product.Id, delegate (PurchaseResult result)
                {
                    if (result == PurchaseResult.OK)
                    {
                        MonoBehaviourSingleton<PaymentController>.Instance.GetProductInfo(product.Id, delegate(ProductPriceInfo priceInfo) {
                            
                            if (product != null)
                            {
                                Debug.LogError("Product Price: " + product.Price);
                            }
                            
                        });
                        // The caller learns of success right after a successful payment, without
                        // waiting for the price lookup above.
                        callback(new List<Product> { product });
                    }
                    else
                    {
                        // Any result other than OK is reported as a null list.
                        callback(null);
                    }
                });
            }
            else
            {
                CommonNetworking.Instance.GameSparksSender.SendBuyProduct(product, callback);
            }
        }

        public void UnlockByTicket(ExpansionsEnum exp, Action<bool> onDone)
        {
            CommonNetworking.Instance.GameSparksSender.SendUnlockExpansionByTicket(exp, success => 
            {
                if (success) 
                {
                    // Player details refresh separately, and onDone does not wait for that
                    // refresh.
                    CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer(null);
                    //refreshes the local user's expansions etc
                }
                onDone(success);
            });
            
        }

        private void SaveShopContent()
        {
            ShopContentSerializer.SaveShopContent(content, null);
        }
    }
}
