/*
 * Listens for errors from the GameSparks sender and the shop controller and shows them one at a
 * time as an in-game error overlay on the window layer. Accepted errors go into a queue, and
 * lastError acts as a lock: while it is set, no other error is shown. Hiding the overlay clears
 * the lock in the hide callback and then pulls the next queued error, so waiting errors appear in
 * arrival order.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Net;
using Common.Shop;
using UnityGameBase.Core.Globalization;
using System.Collections;
using Common;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Utilities;

namespace Common.IngameMenu.Handlers
{
    public class ShowErrorsHandler : MonoBehaviour
    {
        private Error lastError = null;
        private List<ErrorCode> ignoredErrors = new List<ErrorCode>
		{
			ErrorCode.None, 
			ErrorCode.PlayerOffline,
			ErrorCode.PlayerIsIngame,
			ErrorCode.TimeOut,
			ErrorCode.NoNetwork,
            ErrorCode.NotLoggedIn
		};
        private Queue<Error> errorsQueue = new Queue<Error>();

        private void Start()
        {
            CommonNetworking.Instance.GameSparksSender.ErrorEvent += OnError;
            ShopContentController.Instance.ErrorEvent += OnError;
        }

        private void OnDestroy()
        {
            CommonNetworking.Instance.GameSparksSender.ErrorEvent -= OnError;
            ShopContentController.Instance.ErrorEvent -= OnError;
        }

        private void OnError(Error error)
        {
            // An error is dropped if it equals the one on screen, has a code in ignoredErrors, or
            // is already waiting in the queue. Equals is called on the incoming error, so
            // lastError may be null here.
            if (!error.Equals(lastError) && !ignoredErrors.Contains(error.Code) && !errorsQueue.Contains(error))
            {
                errorsQueue.Enqueue(error);
                CheckShowError();
            }
        }

        private void CheckShowError()
        {
            if (errorsQueue.Count > 0 && lastError == null)
            {
                lastError = errorsQueue.Dequeue();
                LString errorString = new LString("error_header");
                OverlaySetup overlaySetup = OverlaySetup.CreateWithOrientation(OverlayType.INGAME_ERROR, lastError.Description, errorString, HideOverlay, null);

                // Any window-layer overlay that is showing is hidden before the error overlay is
                // queued.
                if (OverlayGenerator.Instance.IsShowingOverlay(OverlayLayer.WINDOW))
                {
                    OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
                }

                OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlaySetup);
            }
        }

        private void HideOverlay()
        {
            // lastError is reset only once hiding has finished, so CheckShowError cannot open the
            // next error while the current overlay is still closing.
            OverlayGenerator.Instance.HideOverlays(Common.Screens.Overlay.OverlayLayer.WINDOW, this, delegate ()
            {
                lastError = null;
                CheckShowError();
            });
        }
    }
}
