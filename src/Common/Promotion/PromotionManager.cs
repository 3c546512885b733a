/*
 * Keeps the local player's promotion lists and a server time reference in one scene-wide instance.
 * It refreshes them through the GameSparks sender whenever authentication or the local player's
 * details change. Start hooks both events, then runs the authentication handler once so the state
 * at startup is applied. A refresh first clears the cached lists. Offline, it raises
 * PromotionsUpdated at once; otherwise it replaces every list from the response and raises the
 * event afterwards. Promotion codes go through the same sender, and the result is relayed to the
 * most recent caller's callback.
 */
using Common.Net;
using GameSparks.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Promotion
{
    public class PromotionManager : MonoBehaviour
    {
        public event Action PromotionsUpdated;
        public event Action ClientFullyAuthenticated;

        /// <summary>
        /// Holds only the callback from the latest ActivatePromotionCode call. A second call made
        /// before the first reply overwrites it, so any reply arriving afterwards goes to the newer
        /// caller.
        /// </summary>
        private Action<PromotionCodeResults, Promotion> codeInputCallback;

        /// <summary>
        /// Assigned in Awake, so other components can rely on it from their Start onward.
        /// </summary>
        public static PromotionManager Instance { get; private set; }

        /// <summary>
        /// Server time taken from the last response, paired with LastLocalTimeUTC.
        /// GetTimeLeftForGivenEndDate uses the pair to move server time forward by the local time
        /// that has elapsed since.
        /// </summary>
        public DateTime LastServerTime { get; private set; }
        public DateTime LastLocalTimeUTC { get; private set; }
        /// <summary>
        /// These lists are null until the first response arrives, and they are the response's own
        /// list objects. When Reset clears them, every holder of those references sees them
        /// emptied.
        /// </summary>
        public List<Promotion> ActivePromotions { get; private set; }
        public List<Promotion> ActivePromotionsAll { get; private set; }
        public List<Promotion> Offers { get; private set; }
        public List<Promotion> XpBoosts { get; private set; }
        public List<Promotion> Expansions { get; private set; }

        private void Awake()
        {
            Instance = this;

        }

        private void Start()
        {
            CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticated;
            CommonNetworking.Instance.LocalPlayer.DetailsChanged += OnLocalPlayerDetailsChanged;
            // Invoked once here so the authentication state present at startup is handled without
            // waiting for an AuthenticationChanged event.
            OnAuthenticated();
        }

        private void OnDestroy()
        {
            if (CommonNetworking.Instance != null)
            {
                CommonNetworking.Instance.Authentication.AuthenticationChanged -= OnAuthenticated;
                CommonNetworking.Instance.LocalPlayer.DetailsChanged -= OnLocalPlayerDetailsChanged;
            }
        }

        private void OnLocalPlayerDetailsChanged()
        {
            GetActivePromotionsFromServer();
        }

        private void OnAuthenticated()
        {
            // With no authentication (None), the cached lists are only cleared and
            // PromotionsUpdated is not raised. Any other auth type raises ClientFullyAuthenticated
            // first and then starts a fetch, so that event's listeners run before promotions
            // arrive.
            switch (CommonNetworking.Instance.Authentication.AuthType)
            {
                case AuthenticationType.None: 
                    Reset();
                    break;
                default:
                    if (ClientFullyAuthenticated != null)
                    {
                        ClientFullyAuthenticated();
                    }
                    GetActivePromotionsFromServer();
                    break;
            }
        }

        public void ActivatePromotionCode(string code, Action<PromotionCodeResults, Promotion> onDone)
        {
            this.codeInputCallback = onDone;
            // OnPromotionActivated receives the server's result and forwards it to the stored
            // callback.
            CommonNetworking.Instance.GameSparksSender.SendPromotionCode(code, OnPromotionActivated);
        }

        public void GetActivePromotionsFromServer()
        {
            Reset(); //if there is no connection, cached versions are cleared

            // When offline, the lists stay cleared (or null if they were never loaded), and
            // subscribers are still notified without waiting for a response.
            if (!CommonNetworking.Instance.IsConnected)
            {
                // No connection, invoke the callback directly
                if (PromotionsUpdated != null)
                {
                    PromotionsUpdated();
                }
                return;
            }

            // The handler records the server time and the local UTC time at receipt, then swaps in
            // all five lists before notifying. Subscribers therefore see the lists and the time
            // reference from the same response.
            CommonNetworking.Instance.GameSparksSender.GetPlayersPromotions(gsData =>
                {
                    LastServerTime = gsData.serverTime;
                    LastLocalTimeUTC = DateTime.UtcNow;
                    ActivePromotions = gsData.activePromotions;
                    ActivePromotionsAll = gsData.activePromotionsAll;
                    Offers = gsData.offers;
                    XpBoosts = gsData.xpBoosts;
                    Expansions = gsData.expansions;
                    if (PromotionsUpdated != null)
                    {
                        PromotionsUpdated();
                    }
                }
            );
        }

        public void MarkPromotionAsShown(Promotion promotion)
        {
            CommonNetworking.Instance.GameSparksSender.SetPromotionShown(promotion.PromotionID);
            // Removes every local entry with the same id, so the promotion leaves ActivePromotions
            // at once without another fetch. The other lists still contain it.
            ActivePromotions.RemoveAll(p => p.PromotionID == promotion.PromotionID);
        }

        /// <summary>
        /// Clears in place rather than nulling, so lists that were loaded stay non-null but empty,
        /// while lists never loaded stay null.
        /// </summary>
        private void Reset()
        {
            if (ActivePromotions != null)
            {
                ActivePromotions.Clear();
            }

            if (ActivePromotionsAll != null)
            {
                ActivePromotionsAll.Clear();
            }

            if (Offers != null)
            {
                Offers.Clear();
            }

            if (XpBoosts != null)
            {
                XpBoosts.Clear();
            }

            if (Expansions != null)
            {
                Expansions.Clear();
            }
        }

        private void OnPromotionActivated(PromotionCodeResults result, Promotion promo)
        {
            if (codeInputCallback != null)
            {
                codeInputCallback(result, promo);
            }
        }

        /// <summary>
        /// Returns the time left until a promotion ends in client time.
        ///
        /// It uses the given endDate and the current known time of the server (last time we got time from server + 
        /// time passed localy) and returns the time left until the given endTime is reached considering differences in
        /// client and server time.
        /// </summary>
        public TimeSpan GetTimeLeftForGivenEndDate(DateTime endDate)
        {
            TimeSpan serverTimeLeft = endDate - LastServerTime;
            TimeSpan timePassedSinceLastLocalTimeStored = DateTime.UtcNow - LastLocalTimeUTC;

            // Local clock offset cancels out because only local differences are used. Example:
            // endDate is 2 h after LastServerTime and 30 min of local UTC time have passed since
            // that response, so 2 h − 30 min = 1 h 30 min remain. The result turns negative once
            // the end has passed.
            return serverTimeLeft - timePassedSinceLastLocalTimeStored;
        }
    }
}
