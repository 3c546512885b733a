/*
 * Tweens the object's rotation with GoKit. Each Rotate first destroys any running tween, and the
 * tween's completion clears the field and calls onDone. OnDestroy stops the tween so it does not
 * outlive the object.
 */
using System;
using UnityEngine;

namespace Common.Unity.Utilities
{
    /// <summary>Turns its object to a rotation over Duration with Ease; a new target replaces the running turn.</summary>
    public class RotateTo : MonoBehaviour
    {
        [SerializeField]
        private float duration = 0.3f;

        [SerializeField]
        private GoEaseType ease = GoEaseType.Linear;

        private GoTween tween;

        public float Duration { get { return duration; } set { duration = value; } }
        public GoEaseType Ease { get { return ease; } set { ease = value; } }

        public void Rotate(Quaternion target, Action onDone = null)
        {
            // Rotate always starts from the current rotation, with any earlier turn dropped.
            Stop();
            GoTweenConfig config = new GoTweenConfig().rotation(target).setEaseType(ease);
            tween = new GoTween(transform, duration, config, finished =>
            {
                // Clearing the field means a later Stop does not destroy a tween that has already
                // finished.
                tween = null;
                if (onDone != null)
                {
                    onDone();
                }
            });
            Go.addTween(tween);
            tween.play();
        }

        public void Stop()
        {
            if (tween != null)
            {
                tween.destroy();
                tween = null;
            }
        }

        private void OnDestroy()
        {
            Stop();
        }
    }
}
