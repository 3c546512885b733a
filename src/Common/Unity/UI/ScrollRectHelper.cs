/*
 * Moves a ScrollRect's content to bring a given child into view. SetRectToCenter shifts the
 * content's world position so the target's pivot sits at the viewport center, honoring the axis
 * locks. SetRectToTopLeft converts the target's top edge into a vertical normalized position, then
 * either jumps there or eases there through AnimateToNormalizedPosition. Both stop GoKit tweens on
 * the ScrollRect and zero its velocity first, so inertia or an earlier animation cannot carry the
 * content away.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Unity.UI
{
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollRectHelper : MonoBehaviour
    {

        [SerializeField]
        GoEaseType easeType;
        [SerializeField]
        float animationTime = 0.15f;
        [SerializeField]
        bool snap;
        [SerializeField]
        bool lockY;
        /// <summary>
        /// lockX defaults to true, so centering moves only vertically unless this is changed in the
        /// Inspector.
        /// </summary>
        [SerializeField]
        bool lockX = true;

        ScrollRect scrollRect;
        RectTransform content;
        RectTransform viewport;
        Vector3[] targetCorners = new Vector3[4];


        public ScrollRect ScrollRect {
            get {
                if (scrollRect == null)
                    scrollRect = GetComponent<ScrollRect>();
                return scrollRect;
            }
        }

        /// <summary>
        /// Walks up the parents until it finds the ancestor that is a direct child of content, so
        /// target must lie somewhere under content.
        /// </summary>
        RectTransform GetTopChildUnderScrollRect(RectTransform target) {
            Transform current = target.transform;
            while (current.parent != ScrollRect.content.transform) {
                current = current.parent;
            }
            return current.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Takes the target's top-right world corner (index 2), expresses it in content space, and
        /// offsets it by content's rect max.
        /// </summary>
        Vector2 GetAnchoredPosToContent(RectTransform target) {
            Vector3[] corner = new Vector3[4];
            target.GetWorldCorners(corner);
            Vector3 pos = ScrollRect.content.InverseTransformPoint(corner[2]);
            var croppedPos = (Vector2)pos + ScrollRect.content.GetComponent<RectTransform>().rect.max;
            return croppedPos;
        }

        void Awake() {
            content = ScrollRect.content;
            viewport = ScrollRect.viewport;

        }

        public void SetRectToCenter(RectTransform target) {
            var viewportCenter = viewport.position + (Vector3)viewport.rect.center;
            var rectCenter = target.position;

            var diff = viewportCenter - rectCenter;
            diff.z = 0;

            var targetPos = content.position + diff;
            if (lockX)
                targetPos.x = content.position.x;
            if (lockY)
                targetPos.y = content.position.y;
            ScrollRect.velocity = Vector2.zero;

            Go.killAllTweensWithTarget(ScrollRect);
            ScrollRect.velocity = Vector2.zero;
            content.position = targetPos;
        }

        public void SetRectToTopLeft(RectTransform target, bool immediately = false) {
            target.GetWorldCorners(targetCorners);
            Vector3[] corners = new Vector3[4];

            ScrollRect.content.GetWorldCorners(corners);
            float trueWorldHeight = Mathf.Abs(corners[0].y - corners[2].y);
            Vector3[] viewportCorners = new Vector3[4];
            viewport.GetWorldCorners(viewportCorners);
            float viewWorldHeight = Mathf.Abs(viewportCorners[0].y - viewportCorners[2].y);


            // For example, with content 1000 high, a viewport of 200 and a target top 300 above
            // content's bottom, this gives (-300 + 200) / 800 = -0.125, used as 0.125, which
            // places the viewport's top at the target's top.
            float difference = corners[0].y - targetCorners[2].y + viewWorldHeight;
            float normalizedDifference = trueWorldHeight - viewWorldHeight;
            float normalizedPos = difference / normalizedDifference;
            // A non-negative ratio means the target's top lies within one viewport height of
            // content's bottom, so it scrolls fully to 0; otherwise the magnitude is clamped into
            // 0..1.
            if (normalizedPos >= 0) {
                normalizedPos = 0;
            } else {
                normalizedPos = Mathf.Clamp01(Mathf.Abs(normalizedPos));
            }


            // x is 0, so the horizontal position is reset as well.
            Vector2 targetPos = new Vector2(0, normalizedPos);
            ScrollRect.velocity = Vector2.zero;


            Go.killAllTweensWithTarget(ScrollRect);

            if (snap || immediately)
                ScrollRect.normalizedPosition = targetPos;
            else
                AnimateToNormalizedPosition(targetPos);
        }

        public void AnimateToNormalizedPosition(Vector2 targetPos, Action onDone = null) {

            var startPos = ScrollRect.normalizedPosition;
            Vector2 distance = targetPos - startPos;

            var easeFunc = GoTweenUtils.easeFunctionForType(easeType);

            GoTweenConfig config = new GoTweenConfig()

                .onUpdate(prop => {
                    // Uses the tween's total elapsed time against animationTime and moves between
                    // start and target by the eased factor.
                    float factor = easeFunc(prop.totalElapsedTime, 0, 1, animationTime);
                    Vector2 newPos = startPos + factor * distance;
                    ScrollRect.normalizedPosition = newPos;
                });


            GoTween tween = new GoTween(ScrollRect, animationTime, config);


            var flow = new GoTweenFlow(new GoTweenCollectionConfig())
                .insert(0, tween);
            flow.autoRemoveOnComplete = true;
            flow.setOnCompleteHandler(t => {
                if (onDone != null)
                    onDone();
            });
            flow.play();
        }
    }
}
