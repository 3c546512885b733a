using System;
using UnityEngine;

namespace Common.Unity.Animation
{
    /// <summary>
    /// Moves, scales, turns and fades a game card (and what hangs below it) with GoKit tweens; each call calls its
    /// handler once its tween has finished.
    /// </summary>
    public class CyrevioGameCardAnimator : MonoBehaviour
    {
        private float alpha = 1f;

        /// <summary>The opacity of the card's renderers.</summary>
        public float Alpha
        {
            get { return alpha; }
            set
            {
                alpha = value;
                // Every material of every child renderer is set on each assignment.
                // Renderer.materials gives per-renderer copies, so other objects using the same
                // material are not faded.
                foreach (Renderer cardRenderer in GetComponentsInChildren<Renderer>())
                {
                    foreach (Material material in cardRenderer.materials)
                    {
                        Color color = material.color;
                        color.a = value;
                        material.color = color;
                    }
                }
            }
        }

        /// <summary>Moves the card to the position (local or world) and, when one is given, to the local scale.</summary>
        public void AnimateTo(Vector3 position, Vector3? scale, float duration, bool isLocalPosition, Action<AbstractGoTween> onFinished = null)
        {
            GoTweenConfig config = new GoTweenConfig();
            if (isLocalPosition)
            {
                config.localPosition(position);
            }
            else
            {
                config.position(position);
            }

            // Without a scale the card keeps its current scale.
            if (scale.HasValue)
            {
                config.scale(scale.Value);
            }

            Play(transform, duration, config, onFinished);
        }

        /// <summary>Moves, scales and turns the card to the local position, scale and rotation.</summary>
        public void AnimateTo(Vector3 localPosition, Vector3 localScale, Quaternion localRotation, float duration, Action<AbstractGoTween> onFinished)
        {
            GoTweenConfig config = new GoTweenConfig()
                .localPosition(localPosition)
                .scale(localScale)
                .localRotation(localRotation);

            Play(transform, duration, config, onFinished);
        }

        public void AnimateScale(Vector3 localScale, float duration, Action<AbstractGoTween> onFinished)
        {
            Play(transform, duration, new GoTweenConfig().scale(localScale), onFinished);
        }

        /// <summary>Fades the card out to fully transparent.</summary>
        public void FadeOut(float duration, Action<AbstractGoTween> onFinished)
        {
            // The tween drives the Alpha property by name on this component, so renaming Alpha
            // breaks the fade.
            Play(this, duration, new GoTweenConfig().addTweenProperty(new FloatTweenProperty("Alpha", 0f)), onFinished);
        }

        /// <summary>
        /// Each call starts a new tween; tweens already running on the same target are not stopped
        /// here.
        /// </summary>
        private static void Play(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onFinished)
        {
            GoTween tween = new GoTween(target, duration, config, onFinished);
            Go.addTween(tween);
            tween.play();
        }
    }
}
