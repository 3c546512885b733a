using System;
using UnityEngine;

namespace Cyrevio.Unity.Components
{
    /// <summary>
    /// Animates a game piece with tweens of its scale: a short pulse that draws the eye to it
    /// (a piece that yields resources, the robber that takes them).
    /// </summary>
    public class GamePieceAnimationController : MonoBehaviour
    {
        [SerializeField]
        protected float animationDuration = 0.25f;

        [SerializeField]
        protected float highlightScale = 1.25f;

        /// <summary>
        /// Taken in Awake. Each pulse returns to this scale, not to whatever scale a running tween
        /// has reached.
        /// </summary>
        protected Vector3 originalScale = Vector3.one;

        protected virtual void Awake()
        {
            originalScale = transform.localScale;
        }

        /// <summary>
        /// Two tweens of animationDuration each, so with the defaults a pulse grows to 1.25x and
        /// returns over 0.5 s.
        /// </summary>
        public void AnimateHighlight()
        {
            GoTweenChain chain = new GoTweenChain();
            chain.append(new GoTween(transform, animationDuration, new GoTweenConfig().scale(originalScale * highlightScale).setEaseType(GoEaseType.QuadOut)));
            chain.append(new GoTween(transform, animationDuration, new GoTweenConfig().scale(originalScale).setEaseType(GoEaseType.QuadInOut)));
            chain.play();
        }

        /// <summary>
        /// Scales the piece to the given size and calls onDone (if any) when it is there.
        /// </summary>
        protected void ScaleTo(Vector3 targetScale, Action onDone)
        {
            // Earlier tweens on this transform are stopped first, so two tweens do not drive the
            // scale at once.
            Go.killAllTweensWithTarget(transform);
            Go.to(transform, animationDuration, new GoTweenConfig().scale(targetScale).setEaseType(GoEaseType.QuadOut))
                .setOnCompleteHandler(tween =>
                {
                    if (onDone != null)
                    {
                        onDone();
                    }
                });
        }
    }
}
