/*
 * Animates a UI element in and out while keeping its LayoutElement's preferred size in step with
 * its transform scale, so a surrounding layout group reflows as the element grows or shrinks. The
 * first access records the preferred size as originalSize, and ResetToZero, Show and Hide all
 * scale relative to it. targetScaleZero gives the collapsed scale per axis. Show and Hide drive a
 * GoKit flow whose update callback applies the eased factor to both size and scale. Its completion
 * snaps to the exact targets and runs the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Extensions;

namespace Common.Unity.UI {

    public class ScaleLayoutElement : MonoBehaviour {

        /// <summary>
        /// Collapsed scale per axis; the default (1, 0) keeps full width and folds the height to
        /// zero.
        /// </summary>
        [SerializeField] 
        private Vector2 targetScaleZero = new Vector2(1, 0);
        /// <summary>
        /// Serialized sizes below zero mean unset: initialization then copies them from the
        /// LayoutElement; otherwise these values override it.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private float preferredWidth = -1;
        [HideInInspector]
        [SerializeField]
        private float preferredHeight = -1;

        private GoTweenFlow flow;
        private LayoutElement layoutElement;
        private Vector2 originalSize;
        private bool initDone;
        public bool IsShowing { get; private set; } 
        
        private void Awake() {
            InitializeLayoutElement();
        }

        /// <summary>
        /// Starts collapsed when placed inside an ExpandablePanel that is currently closed.
        /// </summary>
        private void Start() {
            ExpandablePanel expandable = GetComponentInParent<ExpandablePanel>();
            if (expandable != null && !expandable.IsExpanded) {
                ResetToZero();
            }
        }

        private void OnDestroy() {
            if (flow != null) flow.destroy();
        }

        private void InitializeLayoutElement() {
            // Guarded so Awake and every public entry can call it; originalSize is captured only
            // here, once, so later animations never change the reference size.
            if (initDone) return;

            layoutElement = this.AddComponentIfNotExists<LayoutElement>();

            if (preferredWidth < 0 || preferredHeight < 0) {
                preferredWidth = layoutElement.preferredWidth;
                preferredHeight = layoutElement.preferredHeight;
            }

            originalSize = new Vector2(preferredWidth, preferredHeight);

            layoutElement.preferredWidth = originalSize.x;
            layoutElement.preferredHeight = originalSize.y;
            initDone = true;
        }
        
        public void ResetToZero() {
            InitializeLayoutElement();
            layoutElement.preferredWidth = targetScaleZero.x * originalSize.x;
            layoutElement.preferredHeight = targetScaleZero.y * originalSize.y; 
            transform.localScale = new Vector3(targetScaleZero.x, targetScaleZero.y, 1);
        }

        public void Show(float duration, GoEaseType ease, Action onDone = null) {
            InitializeLayoutElement();
            IsShowing = true;
            ScaleTo(Vector2.one, originalSize, duration, ease, onDone);
        }

        public void Hide(float duration, GoEaseType ease, Action onDone = null) {
            InitializeLayoutElement();
            IsShowing = false;
            ScaleTo(targetScaleZero, Vector2.Scale(targetScaleZero, originalSize), duration, ease, onDone);
        }
        
        private void ScaleTo(Vector2 targetScale, Vector2 targetElementSize, float time, GoEaseType ease, Action onDone = null) {
            // Stopping the running flow first means a new animation starts from the current,
            // possibly mid-tween, size and scale instead of jumping.
            if (flow != null) flow.destroy();
            InitializeLayoutElement();

            float layoutStartX = layoutElement.preferredWidth;
            float relativeLayoutX = targetElementSize.x - layoutStartX;

            float scaleStartX = transform.localScale.x;
            float relativeScaleX = targetScale.x - scaleStartX;

            float layoutStartY = layoutElement.preferredHeight;
            float relativeLayoutY = targetElementSize.y - layoutStartY;

            float scaleStartY = transform.localScale.y;
            float relativeScaleY = targetScale.y - scaleStartY;
            
            var easeFunc = GoTweenUtils.easeFunctionForType(ease);

            float elapsedTime = 0;
            GoTweenConfig config = new GoTweenConfig()
                .onUpdate(prop => {
                    // The time step is capped at 0.05 s, so a frame hitch slows the animation
                    // instead of skipping ahead; the tween's own elapsed time is not used.
                    float deltaTime = Mathf.Clamp(Time.deltaTime, 0, 0.05f);
                    elapsedTime += deltaTime;

                      // I tried to do this with built in unity tweens,
                      // but they insist on changing the width when I set the altitude to -1.
                      // This seems to be a bug in Unity:
                      // https://fogbugz.unity3d.com/f/cases/702725_V5.0.x_Layout_Element_incorrectly_sets_preferred_size

                    float factor = easeFunc(elapsedTime, 0, 1, time);
                    layoutElement.preferredHeight = layoutStartY + relativeLayoutY * factor;
                    layoutElement.preferredWidth = layoutStartX + relativeLayoutX * factor;

                    float newScaleX = scaleStartX + relativeScaleX * factor;
                    float newScaleY = scaleStartY + relativeScaleY * factor;
                    Vector3 newScale = new Vector3(newScaleX, newScaleY, 1);
                    transform.localScale = newScale;
                });
            GoTween tween = new GoTween(transform, time, config);
            flow = new GoTweenFlow();
            flow.insert(0, tween);
            flow.autoRemoveOnComplete = true;
            // Completion writes the exact targets, covering any gap left by the clamped time step,
            // before calling onDone.
            flow.setOnCompleteHandler(t => {
                layoutElement.preferredHeight = targetElementSize.y;
                layoutElement.preferredWidth = targetElementSize.x;
                transform.localScale = new Vector3(targetScale.x, targetScale.y, 1);
                TrySend(onDone);
                flow = null;
            });
            flow.play();
        }

        private void TrySend(Action action) {
            if (action != null) {
                action();
            }
        }

    }
}
