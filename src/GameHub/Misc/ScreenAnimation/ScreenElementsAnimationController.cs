/*
 * Sequences the in and out animations of every ScreenElementsAnimation registered under this
 * object, one element per step with a configured delay, ordered by screen position. Show activates
 * the object and starts a coroutine that keeps picking the first hidden element and showing it.
 * Hide does the same for showing elements, and CheckAllHidden deactivates the object once all are
 * hidden. Deactivation disables the child elements, which unregister themselves and register again
 * on the next Show. The callbacks fire from CheckAllShown or CheckAllHidden once every element has
 * reached the end state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameHub.Misc.ScreenAnimation;
using UnityEngine;
using UnityEngine.UI;

namespace GameHub.Misc.ScreenAnimation
{
    public class ScreenElementsAnimationController : MonoBehaviour
    {
        [SerializeField] LayoutGroup[] disableLayoutGroups;
        [SerializeField] AnimationType animationIn;
        [SerializeField] AnimationType animationOut = AnimationType.PANEL_OUT;

        private Action onShowAction;
        private Action onHideAction;

        /// <summary>
        /// True while a sequencing loop runs. AddAnimationElement checks it so it won't restart a
        /// pass that will pick up the new element anyway.
        /// </summary>
        private bool coroutineRunning;

        [SerializeField] private bool reverseDelayOrder = true;

        /// <summary>
        /// Requested visibility. IsShowing also requires the object itself to be active.
        /// </summary>
        private bool isShowing;

        private List<ScreenElementsAnimation> elements = new List<ScreenElementsAnimation>();

        public ScreenElementsAnimationSettings.AnimationSettings AnimationIn
        {
            get { return Settings.GetSettings(animationIn); }
        }

        public ScreenElementsAnimationSettings.AnimationSettings AnimationOut
        {
            get { return Settings.GetSettings(animationOut); }
        }

        private ScreenElementsAnimationSettings Settings
        {
            // Looked up on each access. GameRoot.Instance must be a GameRoot with these mappings.
            get { return (GameRoot.Instance as GameRoot).Mappings.ScreenElementsAnimationSettings; }
        }

        public bool IsShowing
        {
            get { return gameObject.activeSelf && isShowing; }
        }

        void OnDisable()
        {
            coroutineRunning = false;
            StopAllCoroutines();
        }

        public void Show(Action onDone = null, bool forceShow = false)
        {
            gameObject.SetActive(true);
            // Already showing: the callback runs at once, unless forceShow asks for a fresh pass.
            if (IsShowing && !forceShow)
            {
                TrySend(onDone);
                return;
            }

            // SetActive(true) cannot help when a parent is inactive. Then nothing animates and the
            // callback runs at once.
            if (!gameObject.activeInHierarchy)
            {
                TrySend(onDone);
                return;
            }

            isShowing = true;
            onShowAction = onDone;
            coroutineRunning = false;
            StopAllCoroutines();
            StartCoroutine(ShowAllItems());
        }

        private IEnumerator ShowAllItems()
        {
            // The pass waits until the end of the frame in which Show was called.
            yield return new WaitForEndOfFrame();

            var settings = Settings.GetSettings(animationOut);
            coroutineRunning = true;
            bool elementsLeft = true;

            var cachedWaitForSeconds = new WaitForSeconds(settings.delay);
            // Each step shows the first hidden element by position. Show moves it to
            // TWEENING_TO_SHOWING at once, so the next FindAll skips it, and the loop ends once
            // every element has started. With delay 0 all of them start in the same frame.
            while (elementsLeft)
            {
                var hidden = elements.FindAll(el => el.CurrentState == ElementState.HIDDEN || el.CurrentState == ElementState.TWEENING_TO_HIDDEN);
                elementsLeft = hidden.Count > 0;

                if (elementsLeft)
                {
                    var el = FindFirstElement(hidden);

                    el.Show(CheckAllShown);
                    if (settings.delay > 0)
                        yield return cachedWaitForSeconds;
                }
            }

            coroutineRunning = false;
            // Covers the case where every element finished during the loop, and an empty list,
            // where 0 equals 0 and the callback fires at once.
            CheckAllShown();
        }

        private void CheckAllShown()
        {
            var shown = elements.FindAll(el => el.CurrentState == ElementState.SHOWING);
            // Each element's completion calls this, so the callback fires on the last element to
            // reach SHOWING. Clearing it keeps later calls from firing it again.
            if (shown.Count == elements.Count)
            {
                EnableLayoutGroups();
                TrySend(onShowAction);
                onShowAction = null;
            }
        }

        public void Hide(Action onDone = null)
        {
            // Nothing to hide: the object is just deactivated and the callback runs.
            if (!IsShowing || !gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);
                TrySend(onDone);
                return;
            }

            onHideAction = onDone;

            // Layout groups are switched off while elements slide so they don't reposition the
            // children. They are switched on again when every element has finished.
            EnableLayoutGroups(false);
            isShowing = false;
            StopAllCoroutines();
            StartCoroutine(HideAllItems());
        }

        public void SetElementsInteractable(bool interact = true)
        {
            foreach (var element in elements)
            {
                element.SetInteractable(interact);
            }
        }

        private IEnumerator HideAllItems()
        {
            coroutineRunning = true;
            bool elementsLeft = true;

            var settings = Settings.GetSettings(animationOut);
            var cachedWaitForSeconds = new WaitForSeconds(settings.delay);
            while (elementsLeft)
            {
                var showing = elements.FindAll(el => el.CurrentState == ElementState.SHOWING || el.CurrentState == ElementState.TWEENING_TO_SHOWING);
                elementsLeft = showing.Count > 0;

                if (elementsLeft)
                {
                    var el = FindFirstElement(showing);

                    if (el.gameObject.activeInHierarchy)
                        el.Hide(CheckAllHidden);

                    if (settings.delay > 0)
                        yield return cachedWaitForSeconds;
                }
            }

            coroutineRunning = false;
            CheckAllHidden();
        }

        private void CheckAllHidden()
        {
            var hidden = elements.FindAll(el => el.CurrentState == ElementState.HIDDEN);
            if (hidden.Count == elements.Count)
            {
                EnableLayoutGroups();
                // Deactivating here disables the children too. Their OnDisable removes them from
                // elements, so the list is empty until they re-register on the next Show.
                gameObject.SetActive(false);
                TrySend(onHideAction);
                onHideAction = null;
            }
        }

        public void AddAnimationElement(ScreenElementsAnimation screenElement)
        {
            if (!elements.Contains(screenElement))
            {
                elements.Add(screenElement);
            }

            // An element that registers while the screen is showing gets animated in. A new pass
            // starts only if no loop is running, since a running one would find it anyway.
            if (IsShowing)
            {
                if (!coroutineRunning)
                {
                    StopAllCoroutines();
                    StartCoroutine(ShowAllItems());
                }
            }
        }

        public void RemoveElement(ScreenElementsAnimation elementsAnimation)
        {
            elements.Remove(elementsAnimation);
        }

        private ScreenElementsAnimation FindFirstElement(List<ScreenElementsAnimation> elementsToSort, bool sortBackwards = false)
        {
            elementsToSort.Remove(null);
            // The base order puts higher y first, then lower x. Both flags multiply the result by
            // -1 (sortBackwards false, reverseDelayOrder true by default), so the default is top
            // to bottom, left to right. Clearing reverseDelayOrder flips it to bottom to top,
            // right to left.
            elementsToSort.Sort((a, b) =>
            {
                int diff = b.transform.position.y.CompareTo(a.transform.position.y);
                if (diff == 0)
                    diff = a.transform.position.x.CompareTo(b.transform.position.x);

                diff *= sortBackwards ? 1 : -1;
                diff *= reverseDelayOrder ? -1 : 1;
                return diff;
            });

            // Both callers pass only non-empty lists, so index 0 exists.
            var first = elementsToSort[0];

            return first;
        }

        private void EnableLayoutGroups(bool enableGroups = true)
        {
            foreach (var group in disableLayoutGroups)
                group.enabled = enableGroups;
        }

        private static void TrySend(Action action)
        {
            if (action != null)
                action();
        }

        /// <summary>
        /// Counts elements end to end at the longer of the two lengths: 0.3 s and 5 elements give
        /// 1.5 s. Per-step delays and overlap are not taken into account.
        /// </summary>
        public float GetOutLength()
        {
            var settings = Settings.GetSettings(animationOut);
            var longestDuration = settings.movementAnimationLength > settings.alphaAnimationLength ? settings.movementAnimationLength : settings.alphaAnimationLength;
            var totalLength = longestDuration * elements.Count;
            return totalLength;
        }

        public float GetInLength()
        {
            var settings = Settings.GetSettings(animationIn);
            var longestDuration = settings.movementAnimationLength > settings.alphaAnimationLength ? settings.movementAnimationLength : settings.alphaAnimationLength;
            var totalLength = longestDuration * elements.Count;
            return totalLength;
        }
    }
}
