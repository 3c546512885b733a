/*
 * Collects errors raised by the network sender and the shop controller and shows them one at a
 * time as window overlays. OnError filters and queues each error. Update shows the next queued
 * error only when no window overlay is open and none of its own is showing. HideOverlay clears the
 * showing state once the overlay has closed, and a scene change drops the queue if an error is on
 * screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase;

using Common.Net;
using Common.Shop;
using Common.Unity.Utilities;
using Common.Screens.Overlay;
using Common.Screens;

namespace GameHub.Handlers
{
    public class NetworkErrorHandler : MonoBehaviour
    {
        private OverlayGenerator Overlay
        {
            get { return OverlayGenerator.Instance; }
        }

        private Error lastError;
        private bool isShowingError = false;

        private Queue<Error> errorQueue = new Queue<Error>();
        /// <summary>
        /// Errors with these codes are never queued.
        /// </summary>
        private List<Common.Net.ErrorCode> ignoredErrors = new List<Common.Net.ErrorCode>(){
            ErrorCode.None, 
            ErrorCode.PlayerOffline,
            ErrorCode.PlayerIsIngame,
            ErrorCode.TimeOut,
            ErrorCode.NoNetwork,
            ErrorCode.NotLoggedIn,
            ErrorCode.ChallengeClosed
        };

        private void Awake()
        {
            CommonNetworking.Instance.GameSparksSender.ErrorEvent += OnError;
            MonoBehaviourSingleton<ShopContentController>.Instance.ErrorEvent += OnError;
            (Game.Instance as GameRoot).sceneTransition.SceneHasChanged += OnSceneChanged;
        }

        private void OnDestroy()
        {
            CommonNetworking.Instance.GameSparksSender.ErrorEvent -= OnError;
            MonoBehaviourSingleton<ShopContentController>.Instance.ErrorEvent -= OnError;
            (Game.Instance as GameRoot).sceneTransition.SceneHasChanged -= OnSceneChanged;
        }

        private void Update()
        {
            // Waiting for any window overlay, not just its own, keeps errors from covering other
            // dialogs.
            if (errorQueue.Count > 0 && !OverlayGenerator.Instance.IsShowingOverlay(OverlayLayer.WINDOW) && !isShowingError) {
                isShowingError = true;
                lastError = errorQueue.Dequeue();
                var setup = OverlaySetup.CreateError(OverlayType.MAINMENU_ERROR, lastError, HideOverlay);
                setup.ButtonNaming = ButtonNaming.OK_CANCEL;
                OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup, false);
            }
        }

        private void HideOverlay()
        {
            OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, delegate
            {
                // Reset only in the hide callback, so the next error waits until the close
                // finishes; after that, the same error can be queued again.
                lastError = null;
                isShowingError = false;
            });
        }

        private void OnError(Error error)
        {
            // An error is dropped if its code is ignored, if it is already queued, or if it equals
            // the one on screen; equality is whatever Error.Equals defines.
            if (!ignoredErrors.Contains(error.Code) && !errorQueue.Contains(error) && (!error.Equals(lastError))) {
                errorQueue.Enqueue(error);
            }
        }

        private void OnSceneChanged(UnityGameBase.Core.NextScene scene)
        {
            // When no error is showing, queued errors survive the scene change and appear in the
            // new scene.
            if (isShowingError) {
                errorQueue.Clear();
                HideOverlay();
            }
        }
    }
}
