/*
 * Shows each active promotion once per login as a window overlay, as well as any promotion
 * unlocked by a code. OnPromotionsLoaded drains PromotionManager's active list through
 * CheckShowPromo. CheckShowPromo shows a promotion unless its id is in shownPromotionIDs, then
 * marks it as shown with the manager. The promotionScreenAlreadyShown flag stops later update
 * events from draining again, and ClientFullyAuthenticated resets both the flag and the id set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase;

using Common;
using Common.Net;
using Common.Promotion;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Shop;
using Common.Unity.Utilities;


namespace GameHub.Handlers
{
    public class ShowActivePromotionsHandler : MonoBehaviour
    {
        /// <summary>
        /// Set once a drain finds no active promotions left; only a full authentication clears it.
        /// </summary>
        bool promotionScreenAlreadyShown = false;

        private HashSet<string> shownPromotionIDs = new HashSet<string>();

        public ShowActivePromotionsHandler() { }

        #region MonoBehaviour

        private void Start()
        {
            PromotionManager.Instance.ClientFullyAuthenticated += OnClientFullyAuthenticated;
            PromotionManager.Instance.PromotionsUpdated += OnPromotionsLoaded;
            MonoBehaviourSingleton<ShopController>.Instance.PromotionCodeUnlockedEvent += OnPromotionUnlockedByCode;
            OnPromotionsLoaded();
        }

        private void OnDestroy()
        {
            Destroy();
        }

        private void Destroy()
        {
            PromotionManager.Instance.ClientFullyAuthenticated -= OnClientFullyAuthenticated;
            PromotionManager.Instance.PromotionsUpdated -= OnPromotionsLoaded;
            MonoBehaviourSingleton<ShopController>.Instance.PromotionCodeUnlockedEvent -= OnPromotionUnlockedByCode;
        }
        #endregion

        private void OnPromotionsLoaded()
        {
            if (promotionScreenAlreadyShown) {
                return;
            }

            bool noActivePromotionsLeft = false;
            // Always takes the list's first entry, so the loop ends only once ActivePromotions is
            // null or empty.
            while (!noActivePromotionsLeft) {
                List<Promotion> promos = PromotionManager.Instance.ActivePromotions;
                if (promos != null && promos.Count > 0) {
                    CheckShowPromo(promos[0]);
                }
                else {
                    noActivePromotionsLeft = true;
                    promotionScreenAlreadyShown = true;
                }
            }
        }

        private void OnClientFullyAuthenticated()
        {
            promotionScreenAlreadyShown = false;
            shownPromotionIDs.Clear();
        }

        private void CheckShowPromo(Promotion promo)
        {
            if (!shownPromotionIDs.Contains(promo.PromotionID)) {
                ShowPromotion(promo);
            }
            // Marked with the manager even when the id was already shown locally.
            PromotionManager.Instance.MarkPromotionAsShown(promo);
        }

        private void ShowPromotion(Promotion promo)
        {
            if (!string.IsNullOrEmpty(promo.SpriteUrl)) {
                // With a sprite URL, both the overlay and the id record wait for the sprite load
                // callback.
                SpriteLoader.Instance.LoadSpriteForItem(promo.SpriteUrl, delegate(Sprite sprite)
                {
                    promo.Sprite = sprite;
                    ShowPromoOverlay(promo);
                    shownPromotionIDs.Add(promo.PromotionID);
                });
            }
            else {
                ShowPromoOverlay(promo);
                shownPromotionIDs.Add(promo.PromotionID);
            }
        }

        private void ShowPromoOverlay(Promotion promo)
        {
            // Only a confirm callback is passed, and it hides this handler's window overlays.
            OverlaySetup setup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, promo.Description, promo.Name, delegate ()
            {
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, null);
            });
            setup.Sprite = promo.Sprite;
            setup.ButtonNaming = ButtonNaming.OK_CANCEL;
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup, false);
        }

        /// <summary>
        /// Skips the shownPromotionIDs check, so a code-unlocked promotion is shown even if it was
        /// already seen during this login; a null promotion is ignored.
        /// </summary>
        private void OnPromotionUnlockedByCode(Promotion promotion)
        {
            if (promotion == null) {
                return;
            }
            ShowPromotion(promotion);
            PromotionManager.Instance.MarkPromotionAsShown(promotion);
        }
    }
}
