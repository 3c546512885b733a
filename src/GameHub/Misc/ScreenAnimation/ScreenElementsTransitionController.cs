/*
 * Runs a screen's show and hide by starting the same transition on every element animation
 * controller in the serialized list. Only one controller is given the caller's onDone: the one
 * with the longest out length when hiding, or the longest in length when showing. The other
 * controllers are given null. Both entry points first stop this component's coroutines, so a
 * pending show cannot start its animations after a later call. Showing also keeps the screen at
 * zero alpha until the end of the current frame before it starts the animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Extensions;

namespace GameHub.Misc.ScreenAnimation
{
    public class ScreenElementsTransitionController : UnityGameBase.Core.XUI.TransitionController
    {
#pragma warning disable 0649
        [SerializeField]
        private List<ScreenElementsAnimationController> controllers;
#pragma warning restore 0649

        public override void Show(Action onDone)
        {
            StopAllCoroutines();
            StartCoroutine(ShowCoroutine(onDone));
        }

        public override void Hide(Action onDone)
        {
            StopAllCoroutines();

            // Starting at -1 lets any length of zero or more win. The strict comparison keeps the
            // first of several equal lengths. With an empty list no controller is picked, so
            // onDone is handed to no one.
            var longestOut = -1f;
            ScreenElementsAnimationController longestController = null;
            foreach (var c in controllers)
            {
                var elementLength = c.GetOutLength();
                if (elementLength > longestOut)
                {
                    longestOut = elementLength;
                    longestController = c;
                }
            }

            foreach (var c in controllers)
            {
                c.Hide(c == longestController ? onDone : null);
            }
        }

        private IEnumerator ShowCoroutine(Action onDone)
        {
            // The CanvasGroup is added only if missing and is reused on later shows. The screen
            // stays transparent until the end of the frame, then becomes fully opaque just before
            // the in-animations start.
            var group = this.AddComponentIfNotExists<CanvasGroup>();
            group.alpha = 0.0f;
            yield return new WaitForEndOfFrame();

            group.alpha = 1.0f;

            var longestIn = -1f;
            ScreenElementsAnimationController longestController = null;
            foreach (var c in controllers)
            {
                var elementLength = c.GetInLength();
                if (elementLength > longestIn)
                {
                    longestIn = elementLength;
                    longestController = c;
                }
            }

            foreach (var c in controllers)
            {
                c.Show(c == longestController ? onDone : null, false);
            }
        }
    }
}
