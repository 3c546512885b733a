/*
 * Queues overlay requests per OverlayLayer and shows at most one overlay per layer at a time.
 * Callers enqueue an OverlaySetup tagged with an owner object. Update moves the head of each idle
 * layer's queue into the current slot, and ShowOverlay picks a screen from the ScreenManager by
 * OverlayType, configures it and shows it. Three dictionaries keyed by layer hold the shared
 * state: the pending queue, the current item and the current type. A layer is freed when
 * HideOverlays is called with the matching owner, or when a ticker or non-blocking overlay ends
 * its timed hide.
 */
using Common.Screens.Overlay;
using GameHub.Screens;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase;

namespace Common.Screens
{
    /// <summary>
    /// Awake fills the per-layer dictionaries and Start publishes Instance, so no other member
    /// should be used before Awake has run.
    /// </summary>
    public class OverlayGenerator : GameComponent<GameRoot>
    {
        /// <summary>
        /// One request. The Open method for its type fills one of the three screen fields and
        /// leaves the others null. Hiding, confirm/cancel handling and in-place updates tell the
        /// kinds of screen apart by which field is set.
        /// </summary>
        private class QueuedOverlayItem
        {
            /// <summary>
            /// Read again by some open callbacks when they fire, so replacing it in place through
            /// EnqueueOverlay changes what those callbacks run.
            /// </summary>
            public OverlaySetup overlay;
            /// <summary>
            /// Compared by reference in HideOverlays, so only the exact same object can remove or
            /// hide this request.
            /// </summary>
            public object overlayCreator;
            public BaseOverlayScreen activeOverlay;
            public CommonConfirmOverlayScreen activeMainMenuOverlay;
            public IOverlayScreen activeIOverlayScreen;
        }

        /// <summary>
        /// Seconds a non-blocking overlay stays up after its show callback, before it hides itself.
        /// </summary>
        [SerializeField] float overlayShowTimeIngame = 3f;
        /// <summary>
        /// Seconds a ticker stays up after its show callback, before it hides itself.
        /// </summary>
        [SerializeField] float tickerShowTimeIngame = 3f;
        /// <summary>
        /// Set when a ticker opens and cleared only by the ticker's own end callback, not by
        /// HideOverlays.
        /// </summary>
        public bool IsTickerActive { get; private set; }

        /// <summary>
        /// Assigned in Start, so it is still null while other components run their Awake.
        /// </summary>
        public static OverlayGenerator Instance { get; private set; }

        /// <summary>
        /// Raised at the end of every ShowOverlay call, even when the type opened no screen.
        /// </summary>
        public event Action OverlayStartedEvent;
        /// <summary>
        /// Raised when a layer is freed, either by the close callback in HideOverlays or by a timed
        /// overlay's end callback.
        /// </summary>
        public event Action OverlayFinishedEvent;
        /// <summary>
        /// Fired one end-of-frame after a blocking in-game overlay finishes showing, but only if it
        /// has subscribers at that moment.
        /// </summary>
        public event Action TutorialTriggerAfterOpen;
        /// <summary>
        /// Raised after a scene change has cleared every layer.
        /// </summary>
        public event Action QueueClearedEvent;

        /// <summary>
        /// Pending requests per layer, shown first-in first-out.
        /// </summary>
        Dictionary<OverlayLayer, List<QueuedOverlayItem>> overlayLayersQueues = new Dictionary<OverlayLayer, List<QueuedOverlayItem>>();
        /// <summary>
        /// The item on screen per layer; null means the layer is idle and Update may start the next
        /// request.
        /// </summary>
        Dictionary<OverlayLayer, QueuedOverlayItem> currentOverlayItem = new Dictionary<OverlayLayer, QueuedOverlayItem>();
        /// <summary>
        /// Type of the current item per layer. It is reset to NONE as soon as a hide starts, so it
        /// can be NONE while the item is still being hidden.
        /// </summary>
        Dictionary<OverlayLayer, OverlayType> currentOverlayType = new Dictionary<OverlayLayer, OverlayType>();

        /// <summary>
        /// Adds one entry per OverlayLayer value to all three dictionaries. Every other method
        /// indexes them directly, so any missing layer would throw.
        /// </summary>
        void Awake()
        {
            var values = Enum.GetValues(typeof(OverlayLayer));

            for (int i = 0; i < values.Length; i++)
            {
                var layer = (OverlayLayer)values.GetValue(i);

                overlayLayersQueues.Add(layer, new List<QueuedOverlayItem>());
                currentOverlayItem.Add(layer, null);
                currentOverlayType.Add(layer, OverlayType.NONE);
            }
        }

        void Start()
        {
            Instance = this;
            // Any scene change clears all queues and hides whatever is current.
            UnityGameBase.Game.Instance.sceneTransition.SceneHasChanged += HandleSceneHasChanged;
        }

        /// <summary>
        /// Starts at most one overlay per idle layer each frame. The item must be made current
        /// before ShowOverlay, because the Open methods write screen references into
        /// currentOverlayItem[layer].
        /// </summary>
        void Update()
        {
            foreach (var layer in overlayLayersQueues.Keys)
            {
                var queue = overlayLayersQueues[layer];

                // Example: a layer with queue [A, B] and no current item shows A this frame. B
                // waits until A's close or end callback sets the current item back to null.
                if (queue.Count > 0 && !IsShowingOverlay(layer))
                {
                    currentOverlayItem[layer] = queue[0];

                    currentOverlayType[layer] = currentOverlayItem[layer].overlay.OverlayType;

                    ShowOverlay(layer);
                    // Removal happens after ShowOverlay. If the show finishes and frees the layer
                    // within this call, the next request still starts no earlier than the next
                    // frame.
                    overlayLayersQueues[layer].RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// A layer counts as busy from dequeue until its close callback runs, including the whole
        /// hide animation.
        /// </summary>
        public bool IsShowingOverlay(OverlayLayer layer)
        {
            return currentOverlayItem[layer] != null;
        }

        public bool IsShowingAnyOverlay()
        {
            foreach (var layer in overlayLayersQueues.Keys)
            {
                if (currentOverlayItem[layer] != null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Walks the layers in dictionary order and tries the confirm action on both screen fields
        /// of each current item. It stops at the first layer where either call reports that it
        /// acted.
        /// </summary>
        public void InvokeConfirmAction()
        {
            if (IsShowingAnyOverlay())
            {
                foreach (var layer in overlayLayersQueues.Keys)
                {
                    if (currentOverlayItem[layer] != null)
                    {
                        // Both calls run before the check, so two screens on one layer could both
                        // react to a single press.
                        var confirm1 = InvokeConfirmActionForOverlay(currentOverlayItem[layer].activeOverlay);
                        var confirm2 = InvokeConfirmActionForOverlay(currentOverlayItem[layer].activeMainMenuOverlay);

                        if (confirm1 || confirm2)
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Same layer walk as InvokeConfirmAction, but for the cancel action.
        /// </summary>
        public void InvokeCancelAction()
        {
            if (IsShowingAnyOverlay())
            {
                foreach (var layer in overlayLayersQueues.Keys)
                {
                    if (currentOverlayItem[layer] != null)
                    {
                        var cancel1 = InvokeCancelActionForOverlay(currentOverlayItem[layer].activeOverlay);
                        var cancel2 = InvokeCancelActionForOverlay(currentOverlayItem[layer].activeMainMenuOverlay);

                        if (cancel1 || cancel2)
                            break;
                    }
                }
            }
        }

        public void ClearAllQueues()
        {
            foreach (var layer in overlayLayersQueues.Keys)
            {
                ClearQueue(layer);
            }
        }

        /// <summary>
        /// Drops the pending requests first, then hides the current overlay using its own owner so
        /// that HideOverlays' owner check passes.
        /// </summary>
        public void ClearQueue(OverlayLayer layer)
        {
            overlayLayersQueues[layer].Clear();

            if (IsShowingOverlay(layer))
            {
                HideOverlays(layer, currentOverlayItem[layer].overlayCreator);
            }
        }

        /// <summary>
        /// With the update flag set and a matching current type, the new setup replaces the live
        /// one in place and is pushed to the existing screen, checking the confirm screen, then the
        /// base screen, then IOverlayScreen. Otherwise the request is appended to the layer queue.
        /// </summary>
        public void EnqueueOverlay(OverlayLayer layer, object overlayCreator, OverlaySetup setup, bool updateCurrentOverlayIfPossible = false)
        {
            // The current type is reset to NONE when a hide starts, so an overlay that is already
            // closing is never updated in place.
            if (updateCurrentOverlayIfPossible && currentOverlayType[layer] == setup.OverlayType)
            {
                currentOverlayItem[layer].overlay = setup;
                // The owner is replaced too, so a later HideOverlays must pass the new owner to
                // close this overlay.
                currentOverlayItem[layer].overlayCreator = overlayCreator;

                if (currentOverlayItem[layer].activeMainMenuOverlay != null)
                {
                    currentOverlayItem[layer].activeMainMenuOverlay.SetupOverlay(setup);
                }
                else if (currentOverlayItem[layer].activeOverlay != null)
                {
                    currentOverlayItem[layer].activeOverlay.SetupOverlay(setup);
                }
                else if (currentOverlayItem[layer].activeIOverlayScreen != null)
                {
                    currentOverlayItem[layer].activeIOverlayScreen.SetupOverlay(setup);
                }
                else
                {
                    Debug.logger.LogError("OverlayGenerator", "No active fitting overlay found.");
                }
            }
            else
            {
                var newQueue = new QueuedOverlayItem();
                newQueue.overlayCreator = overlayCreator;
                newQueue.overlay = setup;
                overlayLayersQueues[layer].Add(newQueue);
            }
        }

        /// <summary>
        /// Removes every pending request from this owner by reference. If the current overlay
        /// belongs to someone else, or there is none, onDone runs at once and the current overlay
        /// stays. Otherwise the screen is hidden, and the layer is freed when the hide completes.
        /// </summary>
        public void HideOverlays(OverlayLayer layer, object overlayCreator, Action onDone = null)
        {
            overlayLayersQueues[layer].RemoveAll((QueuedOverlayItem o) => o.overlayCreator == overlayCreator);

            if (currentOverlayItem[layer] == null || currentOverlayItem[layer].overlayCreator != overlayCreator)
            {
                TrySend(onDone);
                return;
            }

            // Clears the current slot only after the hide completes, so Update does not start the
            // next request while the old screen is still animating out.
            Action closeDone = () =>
            {
                currentOverlayItem[layer] = null;
                TrySend(onDone);
                TrySend(OverlayFinishedEvent);
            };

            // The base screen is hidden only while it is active and enabled. Otherwise the code
            // falls through to the confirm screen, or closes at once, as it does for items that
            // only set activeIOverlayScreen.
            if (currentOverlayItem[layer].activeOverlay != null && currentOverlayItem[layer].activeOverlay.isActiveAndEnabled)
            {
                currentOverlayItem[layer].activeOverlay.Hide(closeDone);
            }
            else if (currentOverlayItem[layer].activeMainMenuOverlay != null)
            {
                currentOverlayItem[layer].activeMainMenuOverlay.Hide(closeDone);
            }
            else
            {
                TrySend(closeDone);
            }

            // Reset immediately rather than in closeDone, so the layer no longer matches for
            // in-place updates during the hide.
            currentOverlayType[layer] = OverlayType.NONE;
        }

        public void HideCurrentOverlayNextFrame(OverlayLayer layer, object overlayCreator, Action onDone = null)
        {
            // The coroutine runs on this component, so it stops if this GameObject is deactivated
            // before the next frame.
            StartCoroutine(WaitOneFrameAndHideCurrentOverlay(layer, overlayCreator, onDone));
        }

        /// <summary>
        /// Maps the current item's type to a screen. A type with no case opens nothing, yet the
        /// item stays current and OverlayStartedEvent still fires.
        /// </summary>
        void ShowOverlay(OverlayLayer layer)
        {
            var setup = currentOverlayItem[layer].overlay;
            switch (setup.OverlayType)
            {
                case OverlayType.INGAME_BLOCKING:
                    OpenIngameBlockingOverlay(layer);
                    break;
                case OverlayType.INGAME_NONBLOCKING:
                    OpenIngameNonBlockingOverlay(layer, setup);
                    break;
                case OverlayType.INGAME_TICKER:
                    OpenIngameTickerOverlay(layer, setup);
                    break;
                case OverlayType.MAINMENU:
                    // These four types share the CommonConfirmOverlayScreen class and differ only
                    // in the screen name requested.
                    OpenConfirmOverlay(layer, "MainMenuConfirmOverlay");
                    break;
                case OverlayType.RIVALS_BLOCKING:
                    OpenConfirmOverlay(layer, "RivalsBlockingOverlayScreen");
                    break;
                case OverlayType.MAINMENU_SCROLLABLE:
                    OpenConfirmOverlay(layer, "MainMenuScenarioInfo");
                    break;
                case OverlayType.INGAME_SCROLLABLE:
                    OpenConfirmOverlay(layer, "IngameScenarioInfo");
                    break;
                case OverlayType.MAINMENU_ERROR:
                    OpenErrorOverlay(layer);
                    break;
                case OverlayType.INGAME_ERROR:
                    OpenIngameErrorOverlay(layer);
                    break;
                case OverlayType.INGAME_DISCONNECT:
                    OpenDisconnectOverlay(layer);
                    break;
                case OverlayType.METATUTORIAL:
                    OpenMetaTutorialOverlay(layer);
                    break;
            }
            TrySend(OverlayStartedEvent);
        }

        /// <summary>
        /// No show callback is passed, so the layer stays busy until HideOverlays is called for its
        /// owner.
        /// </summary>
        void OpenMetaTutorialOverlay(OverlayLayer layer)
        {
            currentOverlayItem[layer].activeOverlay = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<MetaTutorialScreen>("MetaTutorialScreen");
            currentOverlayItem[layer].activeOverlay.SetupOverlay(currentOverlayItem[layer].overlay);
            currentOverlayItem[layer].activeOverlay.Show();
        }

        void OpenDisconnectOverlay(OverlayLayer layer)
        {
            currentOverlayItem[layer].activeOverlay = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<Common.IngameMenu.Screens.IngameDisconnectOverlayScreen>("IngameDisconnectOverlayScreen");
            currentOverlayItem[layer].activeOverlay.SetupOverlay(currentOverlayItem[layer].overlay);
            currentOverlayItem[layer].activeOverlay.Show(() =>
            {
                // The setup is read from the current item when the callback fires, so an in-place
                // update made during the show is what runs here.
                if (currentOverlayItem[layer].overlay.OnDoneAction != null)
                    currentOverlayItem[layer].overlay.OnDoneAction();
            });
        }

        /// <summary>
        /// The setup is captured at open time, so its OnDoneAction and EndAction run even if an
        /// in-place update later replaces the item's setup. The layer frees itself
        /// tickerShowTimeIngame seconds after the show completes.
        /// </summary>
        void OpenIngameTickerOverlay(OverlayLayer layer, OverlaySetup setup)
        {
            IsTickerActive = true;
            Action end = () =>
            {
                if (setup.EndAction != null)
                    setup.EndAction();
                // Frees the layer without calling HideOverlays, so the owner has nothing to hide
                // afterwards.
                currentOverlayItem[layer] = null;
                currentOverlayType[layer] = OverlayType.NONE;
                TrySend(OverlayFinishedEvent);
                IsTickerActive = false;
            };

            currentOverlayItem[layer].activeOverlay = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<TickerOverlayScreen>("TickerOverlayScreen");
            currentOverlayItem[layer].activeOverlay.SetupOverlay(setup);
            currentOverlayItem[layer].activeOverlay.Show(() =>
            {
                if (setup.OnDoneAction != null)
                    setup.OnDoneAction();
                // The timed hide starts only while the item still holds a base screen.
                if (currentOverlayItem[layer].activeOverlay != null)
                    currentOverlayItem[layer].activeOverlay.HideAfterSeconds(tickerShowTimeIngame, end);
            });
        }

        void OpenIngameErrorOverlay(OverlayLayer layer)
        {
            currentOverlayItem[layer].activeOverlay = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<Common.IngameMenu.Screens.IngameErrorOverlayScreen>("IngameErrorOverlay");
            currentOverlayItem[layer].activeOverlay.SetupOverlay(currentOverlayItem[layer].overlay);
            currentOverlayItem[layer].activeOverlay.Show();
        }

        void OpenErrorOverlay(OverlayLayer layer)
        {
            // Stored as activeIOverlayScreen, so in-place updates reach it through the third
            // branch. HideOverlays closes it at once without calling Hide on the screen.
            currentOverlayItem[layer].activeIOverlayScreen = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<MainMenuErrorOverlayScreen>("MainMenuErrorOverlay");
            currentOverlayItem[layer].activeIOverlayScreen.SetupOverlay(currentOverlayItem[layer].overlay);
            currentOverlayItem[layer].activeIOverlayScreen.Show(null);
        }

        void OpenConfirmOverlay(OverlayLayer layer, string screenName)
        {
            currentOverlayItem[layer].activeMainMenuOverlay = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<CommonConfirmOverlayScreen>(screenName);
            currentOverlayItem[layer].activeMainMenuOverlay.SetupOverlay(currentOverlayItem[layer].overlay);
            // The setup's OnDoneAction is passed directly as the show completion callback.
            currentOverlayItem[layer].activeMainMenuOverlay.Show(currentOverlayItem[layer].overlay.OnDoneAction);
        }

        void OpenIngameBlockingOverlay(OverlayLayer layer)
        {
            currentOverlayItem[layer].activeOverlay = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<BlockingVerticalOverlayScreen>("BlockingVerticalOverlayScreen");
            currentOverlayItem[layer].activeOverlay.SetupOverlay(currentOverlayItem[layer].overlay);
            // Both the done action and the tutorial check are read when the show completes, not
            // when it starts.
            currentOverlayItem[layer].activeOverlay.Show(() =>
            {
                if (currentOverlayItem[layer].overlay.OnDoneAction != null)
                    currentOverlayItem[layer].overlay.OnDoneAction();
                if (TutorialTriggerAfterOpen != null)
                    StartCoroutine(DelayedTutorialTrigger());
            });
        }

        IEnumerator DelayedTutorialTrigger()
        {
            // Defers the trigger until the end of the frame in which the blocking overlay finished
            // showing.
            yield return new WaitForEndOfFrame();
            TutorialTriggerAfterOpen();
        }

        /// <summary>
        /// Uses the same timed pattern as the ticker, with overlayShowTimeIngame and no
        /// IsTickerActive flag. With the default of 3, the screen stays 3 seconds after its show
        /// callback and then frees the layer.
        /// </summary>
        void OpenIngameNonBlockingOverlay(OverlayLayer layer, OverlaySetup setup)
        {
            currentOverlayItem[layer].activeOverlay = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<NonBlockingOverlayScreen>("NonBlockingOverlayScreen");
            currentOverlayItem[layer].activeOverlay.SetupOverlay(setup);

            Action end = () =>
            {
                if (setup.EndAction != null)
                    setup.EndAction();
                currentOverlayItem[layer] = null;
                currentOverlayType[layer] = OverlayType.NONE;
                TrySend(OverlayFinishedEvent);
            };

            currentOverlayItem[layer].activeOverlay.Show(() =>
            {
                if (setup.OnDoneAction != null)
                    setup.OnDoneAction();
                currentOverlayItem[layer].activeOverlay.HideAfterSeconds(overlayShowTimeIngame, end);
            });
        }

        IEnumerator WaitOneFrameAndHideCurrentOverlay(OverlayLayer layer, object overlayCreator, Action onDone = null)
        {
            // Yielding null resumes on the next frame.
            yield return null;
            HideOverlays(layer, overlayCreator, onDone);
        }

        void HandleSceneHasChanged(UnityGameBase.Core.NextScene scene)
        {
            // QueueClearedEvent is raised after the hides have been started, not after their
            // animations finish.
            ClearAllQueues();

            if (QueueClearedEvent != null)
                QueueClearedEvent();
        }

        /// <summary>
        /// Returns false for a missing screen, so an empty field never stops the layer walk.
        /// </summary>
        bool InvokeConfirmActionForOverlay(IOverlayScreen overlay)
        {
            if (overlay != null)
            {
                return overlay.InvokeConfirmButtonAction();
            }
            return false;
        }

        bool InvokeCancelActionForOverlay(IOverlayScreen overlay)
        {
            if (overlay != null)
            {
                return overlay.InvokeCancelButtonAction();
            }
            return false;
        }

        /// <summary>
        /// Null-tolerant invoke used for optional callbacks and events.
        /// </summary>
        void TrySend(Action action)
        {
            if (action != null)
                action();
        }
    }
}
