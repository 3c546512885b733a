/*
 * Animates one UI element in and out by fading a CanvasGroup and sliding its anchored position by
 * an offset. The element registers itself with the nearest ScreenElementsAnimationController above
 * it, which decides when each element shows or hides. OnEnable resets the element to hidden and
 * transparent and starts the controller lookup; OnDisable unregisters it. Public Show and Hide
 * read their settings from that controller, so registration has to succeed first. CurrentState
 * passes through a tweening state to SHOWING or HIDDEN, and the controller polls it to pick the
 * next element.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityGameBase.Core.Extensions;

namespace GameHub.Misc.ScreenAnimation
{
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public class ScreenElementsAnimation : MonoBehaviour
    {
        private RectTransform rectTransform;
        private CanvasGroup canvasGroup;

        private GoTweenFlow flow;

        /// <summary>
        /// This is the resting anchored position. It is captured only when no flow exists, and
        /// every finished tween snaps back to it, so the offset only lasts while animating.
        /// </summary>
        private Vector3 original;
        /// <summary>
        /// Guards against repeats: Show while already showing, or Hide while hidden, only runs the
        /// callback.
        /// </summary>
        private bool isShowing;

        private ScreenElementsAnimationController parentController;

        public ElementState CurrentState { get; private set; }

        private void Awake()
        {
            // All fading and interactability go through a CanvasGroup, so one is added when
            // absent.
            canvasGroup = gameObject.AddComponentIfNotExists<CanvasGroup>();
            rectTransform = GetComponent<RectTransform>();
        }

        private void OnEnable()
        {
            CurrentState = ElementState.HIDDEN;
            canvasGroup.alpha = 0;
            canvasGroup.interactable = true;
            isShowing = false;
            // Cancels a lookup still pending from an earlier enable before starting a new one.
            StopAllCoroutines();
            StartCoroutine(FindControllerAndAdd());
        }

        private void OnDisable()
        {
            StopAllCoroutines();

            if (parentController != null)
                parentController.RemoveElement(this);
        }

        private void OnDestroy()
        {
            if (flow != null)
                flow.destroy();
        }

        private IEnumerator FindControllerAndAdd()
        {
            int tries = 0;
            // Up to three lookups, one frame apart. A controller found on an earlier enable is
            // kept, so the loop is skipped and the element registers at once.
            while (parentController == null && tries < 3)
            {
                parentController = GetComponentInParent<ScreenElementsAnimationController>();
                tries++;
                yield return new WaitForEndOfFrame();
            }

            if (parentController != null)
                parentController.AddAnimationElement(this);
            else
            {
                Debug.LogError("No ScreenElementsAnimationController found for " + gameObject.name + "!");
            }
        }

        public void Show(Action onDone = null)
        {
            // Needs parentController, which is set only once FindControllerAndAdd has found one.
            Show(parentController.AnimationIn, onDone);
        }

        public void Hide(Action onDone = null)
        {
            Hide(parentController.AnimationOut, onDone);
        }

        public void SetInteractable(bool interact = true)
        {
            canvasGroup.interactable = interact;
            canvasGroup.blocksRaycasts = interact;
        }

        private void Show(ScreenElementsAnimationSettings.AnimationSettings animSettings, Action onDone = null)
        {
            // Even when nothing is animated the callback runs, so a caller waiting on it still
            // continues.
            if (isShowing || rectTransform == null)
            {
                TrySend(onDone);
                return;
            }

            CurrentState = ElementState.TWEENING_TO_SHOWING;
            isShowing = true;

            // Mid-tween the element is offset, so capturing then would move its home. A running
            // flow keeps the earlier capture.
            if (flow == null)
                original = rectTransform.anchoredPosition3D;

            var target = rectTransform.anchoredPosition3D;
            // The element jumps to the offset and tweens back to where it stood. With
            // relativeDistance (-70,0,0) it slides in from 70 units to the left.
            rectTransform.anchoredPosition3D = original + animSettings.relativeDistance;

            MoveToAndFade(target, parentController.AnimationIn, 0, 1, ElementState.SHOWING, onDone);
        }

        private void Hide(ScreenElementsAnimationSettings.AnimationSettings animSetting, Action onDone = null)
        {
            if (!isShowing || rectTransform == null)
            {
                TrySend(onDone);
                return;
            }

            CurrentState = ElementState.TWEENING_TO_HIDDEN;
            isShowing = false;

            if (flow == null)
                original = rectTransform.anchoredPosition3D;

            // Hiding slides from the current position out to the offset while fading.
            var target = original + animSetting.relativeDistance;

            MoveToAndFade(target, parentController.AnimationOut, 1, 0, ElementState.HIDDEN, onDone);
        }

        private void MoveToAndFade(Vector3 target, ScreenElementsAnimationSettings.AnimationSettings animSettings, float alphaStart, float alphaEnd,
            ElementState targetState, Action onDone)
        {
            // Killing the previous flow lets a Hide interrupt a Show or the reverse. Motion
            // continues from the current position, but alpha restarts at alphaStart.
            if (flow != null)
                flow.destroy();

            canvasGroup.interactable = true;
            canvasGroup.alpha = alphaStart;
            float relativeAlpha = alphaEnd - alphaStart;

            var easeFunc = GoTweenUtils.easeFunctionForType(animSettings.alphaEase);
            float elapsedTime = 0F;
            var animConfig = new GoTweenConfig()
                .onUpdate(prop =>
                {
                    // Frame time is capped at 0.05 s as in the move tween below. The flow still
                    // ends on the tween's own clock, and the completion handler sets the exact end
                    // values.
                    var diff = Mathf.Clamp(Time.deltaTime, 0, 0.05F);
                    elapsedTime += diff;
                    var alphaDelt = easeFunc(elapsedTime, 0, 1, animSettings.alphaAnimationLength);
                    canvasGroup.alpha = alphaStart + relativeAlpha * alphaDelt;
                });

            var fadeTween = new GoTween(gameObject, animSettings.alphaAnimationLength, animConfig);
            flow = new GoTweenFlow();
            flow.insert(0, fadeTween);

            // Movement is added only for a nonzero offset. Both tweens start at time 0, so the
            // flow lasts as long as the longer one.
            if (!Mathf.Approximately(animSettings.relativeDistance.magnitude, 0))
            {
                var easeFuncMove = GoTweenUtils.easeFunctionForType(animSettings.movementEase);
                float elapsedTimeMove = 0F;
                var moveStart = rectTransform.anchoredPosition3D;
                var relativeMove = target - moveStart;

                var animConfigMove = new GoTweenConfig()
                    .onUpdate(prop =>
                    {
                        var diff = Mathf.Clamp(Time.deltaTime, 0, 0.05F);
                        elapsedTimeMove += diff;
                        var moveDelta = easeFuncMove(elapsedTimeMove, 0, 1, animSettings.movementAnimationLength);
                        rectTransform.anchoredPosition3D = moveStart + relativeMove * moveDelta;
                    });

                var moveTween = new GoTween(rectTransform, animSettings.movementAnimationLength, animConfigMove);

                flow.insert(0, moveTween);
            }

            flow.autoRemoveOnComplete = true;
            flow.setOnCompleteHandler(t =>
            {
                // State is updated even if the RectTransform is gone, so the controller's polling
                // still sees the final state.
                CurrentState = targetState;
                if (rectTransform != null)
                {
                    // Restoring original leaves a hidden element at its rest position but
                    // transparent. Clearing flow makes the next Show capture original again.
                    rectTransform.anchoredPosition3D = original;
                    canvasGroup.alpha = alphaEnd;
                    canvasGroup.interactable = CurrentState != ElementState.HIDDEN;
                    flow = null;
                }

                TrySend(onDone);
            });

            flow.play();
        }

        private void TrySend(Action action)
        {
            if (action != null)
                action();
        }
    }
}
