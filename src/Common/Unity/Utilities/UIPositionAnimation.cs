/*
 * Moves the anchored position over duration toward either a target or the start position captured
 * in Awake. Update interpolates linearly each frame until it arrives.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Unity.Utilities
{
    /// <summary>Moves its RectTransform between the position it starts at and a target position.</summary>
    public class UIPositionAnimation : MonoBehaviour, IWidget
    {
        [SerializeField] private Vector2 targetPosition;
        [SerializeField] private float duration = 0.3f;

        private RectTransform rectTransform;
        private Vector2 defaultPosition;
        private Vector2 from;
        private Vector2 to;
        private float elapsed;
        private bool moving;

        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            // The default is the anchored position at Awake, so later moves return to that
            // position.
            defaultPosition = rectTransform.anchoredPosition;
        }

        public void GotoTargetPosition()
        {
            MoveTo(targetPosition);
        }

        public void GotoDefaultPosition()
        {
            MoveTo(defaultPosition);
        }

        public void GotoDefaultPositionInstantly()
        {
            moving = false;
            rectTransform.anchoredPosition = defaultPosition;
        }

        private void MoveTo(Vector2 position)
        {
            // Starting from the current position lets a reversal mid-move continue smoothly
            // without jumping.
            from = rectTransform.anchoredPosition;
            to = position;
            elapsed = 0f;
            moving = true;
        }

        private void Update()
        {
            if (!moving)
                return;
            elapsed += Time.deltaTime;
            // For example, with a duration of 0.3 and elapsed 0.15, t is 0.5 and the rect sits
            // halfway. A duration of zero or below jumps straight to the end.
            float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            rectTransform.anchoredPosition = from + (to - from) * t;
            moving = t < 1f;
        }
    }
}
