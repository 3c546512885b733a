/*
 * Keeps a queue of tickers and a chain of callbacks: each ticker, once hidden, calls
 * ShowNextTicker, which dequeues the next or ends the chain. IsShowingTicker is true for as long
 * as the chain runs. ShowOverlay starts a chain only when none is running. Tickers that wait for
 * confirmation leave the chain paused until their confirm action runs HideCurrentTicker.
 */
using System.Collections.Generic;
using Common.Screens.Overlay;
using Common.Unity.Utilities;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
    /// <summary>
    /// Shows short notices (tickers) one after another on the MainMenuTickerScreen: each for a few seconds, or, when it
    /// waits for the confirm button, until the player presses it, so that the next one does not follow back-to-back.
    /// </summary>
    public class TickerOverlayGenerator : MonoBehaviourSingleton<TickerOverlayGenerator>
    {
        /// <summary>
        /// Seconds a ticker stays up, counted from the end of its show animation.
        /// </summary>
        [SerializeField] float tickerShowTime = 3f;

        readonly Queue<OverlaySetupSimple> queue = new Queue<OverlaySetupSimple>();
        MainMenuTickerScreen screen;

        public bool IsShowingTicker { get; private set; }

        public void ShowOverlayWithLoca(string headerKey, string textKey, Sprite sprite = null, bool useGiantImage = false, bool waitForConfirm = false)
        {
            ShowOverlay(new LString(headerKey), new LString(textKey), sprite, useGiantImage, waitForConfirm);
        }

        public void ShowOverlay(string header, string text, Sprite sprite = null, bool useGiantImage = false, bool waitForConfirm = false)
        {
            var setup = OverlaySetupSimple.Create(text, header, sprite);
            setup.UseGiantImageTicker = useGiantImage;
            // Besides hiding the ticker, a set ConfirmAction tells ShowNextTicker to skip the
            // timed hide for this setup.
            if (waitForConfirm)
                setup.ConfirmAction = HideCurrentTicker;

            queue.Enqueue(setup);
            // While a ticker is up the new setup just waits in the queue; the running chain
            // reaches it after the current one hides.
            if (!IsShowingTicker)
                ShowNextTicker();
        }

        void ShowNextTicker()
        {
            // Set before the early return so that once the queue is empty the flag turns false,
            // and the next ShowOverlay starts a new chain.
            IsShowingTicker = queue.Count > 0;
            if (!IsShowingTicker)
                return;

            var setup = queue.Dequeue();
            screen = ScreenManager.Instance.GetScreen<MainMenuTickerScreen>("MainMenuTickerScreen");
            screen.SetupOverlay(setup);
            // The timer starts only after the show completes, so tickerShowTime does not include
            // the show animation.
            screen.Show(() =>
            {
                if (setup.ConfirmAction == null)
                    screen.HideAfterSeconds(tickerShowTime, ShowNextTicker);
            });
        }

        void HideCurrentTicker()
        {
            // Uses the screen fetched by the latest ShowNextTicker; once the hide finishes, the
            // chain continues with the next queued ticker.
            screen.Hide(ShowNextTicker);
        }
    }
}
