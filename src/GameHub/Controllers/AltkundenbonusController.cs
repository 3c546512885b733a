/*
 * Shows the Altkundenbonus screen, either for a coin and ticket reward raised by the networking
 * listener or for a list of expansions passed in by a caller. The screen field is the only state.
 * It is set when a screen is shown, and while it is set any further request is logged and dropped.
 * OnFinished runs from the screen's back event: it unsubscribes, hides the screen and clears the
 * field so the next bonus can be shown.
 */
using Common.Net;
using Common.Unity.Utilities;
using GameHub.Screens;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Controllers
{
    public class AltkundenbonusController : MonoBehaviourSingleton<AltkundenbonusController>
    {
        #region fields

        private ActivatedAltkundenbonusScreen screen = null;

        #endregion

        public void Start ()
        {
            CommonNetworking.Instance.GameSparksListener.PlayCyrevioPlayerRewardedEvent += ShowActivatedBonus;
        }

        public void ShowActivatedBonus (int coinsAmount, int ticketsAmount)
        {
            if (screen != null) {
                Debug.LogError("Already showing Altkundenbonus.");
                return;
            }

            screen = ScreenManager.Instance.GetScreen<ActivatedAltkundenbonusScreen>("ActivatedAltkundenbonusScreen");
            // The handler is subscribed once per show and removed again in OnFinished, so repeated
            // shows never stack handlers.
            screen.BackEvent += OnFinished;
            screen.Show();
            screen.SetupActivatedBonus(coinsAmount, ticketsAmount);
        }

        public void ShowActivatedBonus (IList<ExpansionsEnum> expansions)
        {
            if (screen != null) {
                Debug.LogError("Already showing Altkundenbonus.");
                return;
            }

            screen = ScreenManager.Instance.GetScreen<ActivatedAltkundenbonusScreen>("ActivatedAltkundenbonusScreen");
            screen.BackEvent += OnFinished;
            screen.Show();
            screen.SetupActivatedBonus(expansions);
        }

        private void OnFinished ()
        {
            screen.BackEvent -= OnFinished;
            screen.Hide();
            screen = null;
        }
    }
}
