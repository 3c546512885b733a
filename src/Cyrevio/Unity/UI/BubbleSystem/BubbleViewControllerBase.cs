/*
 * A base view for a player's bubble row. It keeps the live BubbleEntry objects, decides on each
 * update which ones to hide and in which state to show the rest, and scrolls the row with hover
 * and click arrows. ShowEntries hides stale bubbles and calls ShowEntry, which does nothing here;
 * subclasses create or reuse entries through InstantiateEntry. A bubble leaves currentBubbles only
 * once its Hidden state finishes, in OnStateFinished.
 */
using System.Collections;
using System.Collections.Generic;
using Common.GameLogic.Unity;
using Common.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Cyrevio.Unity.UI.BubbleSystem
{
    public class BubbleViewControllerBase : MonoBehaviour
    {
        [SerializeField] protected BubbleEntry entryTemplate;
        [SerializeField] protected ScrollRectHelper scrollRectHelper;
        [SerializeField] protected ClickHandler leftClick;
        [SerializeField] protected HoverHandler leftHover;
        [SerializeField] protected GameObject leftButtonContainer;
        [SerializeField] protected ClickHandler rightClick;
        [SerializeField] protected HoverHandler rightHover;
        [SerializeField] protected GameObject rightButtonContainer;
        [SerializeField] protected float hoverSpeed = 2;
        [SerializeField] protected float clickSpeed = 10;
        [SerializeField] protected float waitForScrollBack = 3;
        [Tooltip("If false, it's vertical... what else?")] [SerializeField] private bool horizontalAlignment = true;
        
        protected int playerIdx;
        /// <summary>
        /// Includes bubbles that are still hiding: they stay in this list until OnStateFinished
        /// sees them finish Hidden, so a lookup by action id can bring such a bubble back.
        /// </summary>
        protected List<BubbleEntry> currentBubbles = new List<BubbleEntry>();

        public bool IsShowingEntry { get { return currentBubbles.Count > 0; } }

        private bool isScrolling;
        private float currentSpeed;

        private void Start()
        {
            // The template stays inactive as the source for clones, and InstantiateEntry activates
            // each copy.
            entryTemplate.gameObject.SetActive(false);

            if (null != leftClick)
            {
                leftClick.OnLeftButtonStart += OnLeftClickStart;
                leftClick.OnLeftButtonEnd += OnLeftClickEnd;
            }

            if (null != rightClick)
            {
                rightClick.OnLeftButtonStart += OnRightClickStart;
                rightClick.OnLeftButtonEnd += OnRightClickEnd;
            }

            if (null != leftHover)
            {
                leftHover.PointerEnter += OnLeftEnter;
                leftHover.PointerExit += OnLeftExit;
            }

            if (null != rightHover)
            {
                rightHover.PointerEnter += OnRightEnter;
                rightHover.PointerExit += OnRightExit;
            }

            if (null != leftButtonContainer) leftButtonContainer.SetActive(false);
            if (null != rightButtonContainer) rightButtonContainer.SetActive(false);
        }

        private void Update()
        {
            var sc = scrollRectHelper.ScrollRect;
            
            if (isScrolling)
            {
                // The step is divided by the content size, so a longer row moves by a smaller
                // fraction each frame. Example: speed 2, a 0.016 s frame and a width of 800 give 2
                // × 0.016 / 800 × 1000 = 0.04 of the range.
                if (horizontalAlignment)
                    sc.horizontalNormalizedPosition += currentSpeed * Time.deltaTime / sc.content.rect.width * 1000f;
                else
                    sc.verticalNormalizedPosition += currentSpeed * Time.deltaTime / sc.content.rect.height * 1000f;
            }

            // Clamped on every frame, not only while scrolling, so positions set anywhere stay
            // within 0 to 1.
            sc.horizontalNormalizedPosition = Mathf.Clamp01(sc.horizontalNormalizedPosition);
            sc.verticalNormalizedPosition = Mathf.Clamp01(sc.verticalNormalizedPosition);

            bool scrollAvailable = sc.content.rect.width > sc.viewport.rect.width
                                   || sc.content.rect.height > sc.viewport.rect.height;
            
            // An arrow appears only when the content overflows the viewport and the row is more
            // than 0.01 away from that end.
            ShowButton(leftButtonContainer, scrollAvailable && PositionIsGreaterThanZero(sc));
            ShowButton(rightButtonContainer, scrollAvailable && PositionIsLessThanOne(sc));
        }

        private bool PositionIsGreaterThanZero(ScrollRect sc)
        {
            return horizontalAlignment
                ? sc.horizontalNormalizedPosition > 0.01f
                : sc.verticalNormalizedPosition > 0.01f;
        }
        
        private bool PositionIsLessThanOne(ScrollRect sc)
        {
            return horizontalAlignment
                ? sc.horizontalNormalizedPosition < 0.99f
                : sc.verticalNormalizedPosition < 0.99f;
        }
        
        private void ShowButton(GameObject buttonContainer, bool show)
        {
            if (null != buttonContainer)
            {
                buttonContainer.gameObject.SetActive(show);
            }
        }
        
        public virtual void Setup(int index)
        {
            playerIdx = index;
        }

        public virtual void ShowEntries(List<BubbleMapping.ActionToBubbleMappingEntry> availableEntries, List<BubbleMapping.ActionToBubbleMappingEntry> playedEntries)
        {
            // Clears the scroll flag without scheduling a return to the start.
            isScrolling = false;

            //
            // Hide unavailable entries
            //
            List<BubbleEntry> entriesToHide = new List<BubbleEntry>();
            // A bubble survives when it is in Play or its action id appears in either list; all
            // the others are set to Hidden.
            foreach (BubbleEntry entry in currentBubbles)
            {
                if (BubbleEntry.BubbleState.Play == entry.State)
                    continue;

                if (availableEntries.Find(a => a.actionId == entry.MappingEntry.actionId) != null)
                    continue;

                if (playedEntries.Find(p => p.actionId == entry.MappingEntry.actionId) != null)
                    continue;

                entriesToHide.Add(entry);
            }

            foreach (BubbleEntry entry in entriesToHide)
            {
                entry.SetState(BubbleEntry.BubbleState.Hidden);
            }

            foreach (BubbleMapping.ActionToBubbleMappingEntry a in availableEntries)
            {
                // The only available entry is always Mandatory, so a single optional action still
                // shows as Mandatory; with two non-mandatory entries, both are Optional.
                ShowEntry(a, ((a.mandatory || availableEntries.Count == 1) ? BubbleEntry.BubbleState.Mandatory : BubbleEntry.BubbleState.Optional));
            }

            // Played entries are handled last, so an action that is in both lists ends in the Play
            // state.
            foreach (BubbleMapping.ActionToBubbleMappingEntry a in playedEntries)
            {
                ShowEntry(a, BubbleEntry.BubbleState.Play);
            }
        }

        /// <summary>
        /// A hook for subclasses to find or create the bubble for mappingEntry and set its state.
        /// </summary>
        protected virtual void ShowEntry(BubbleMapping.ActionToBubbleMappingEntry mappingEntry, BubbleEntry.BubbleState state)
        {
        }

        protected BubbleEntry InstantiateEntry(BubbleMapping.ActionToBubbleMappingEntry mappingEntry)
        {
            BubbleEntry bubble = Instantiate(entryTemplate);
            bubble.gameObject.SetActive(true);
            // SetParent keeps the world position by default, which can change the local scale, so
            // the scale is reset to one afterwards.
            bubble.transform.SetParent(entryTemplate.transform.parent);
            bubble.transform.localScale = Vector3.one;
            
            bubble.Setup(mappingEntry, playerIdx);
            bubble.OnStateFinished += OnStateFinished;

            currentBubbles.Add(bubble);
            return bubble;
        }

        /// <summary>
        /// Only a finished Hidden state removes and destroys the bubble; other finished states keep
        /// it.
        /// </summary>
        protected virtual void OnStateFinished(BubbleEntry entry)
        {
            if (entry.State == BubbleEntry.BubbleState.Hidden)
            {
                currentBubbles.Remove(entry);
                Destroy(entry.gameObject);
            }
        }
        
        private void OnRightExit()
        {
            StopScrolling();
        }

        private void OnRightEnter()
        {
            StartScrolling(1 * hoverSpeed);
        }

        private void OnLeftExit()
        {
            StopScrolling();
        }

        private void OnLeftEnter()
        {
            StartScrolling(-1 * hoverSpeed);
        }
        
        private void OnLeftClickStart()
        {
            StartScrolling(-1 * clickSpeed);
        }

        private void OnLeftClickEnd()
        {
            StopScrolling();
        }
        
        private void OnRightClickStart()
        {
            StartScrolling(1 * clickSpeed);
        }

        private void OnRightClickEnd()
        {
            StopScrolling();
        }
        
        /// <summary>
        /// Only the first start cancels a pending scroll-back. Later calls just change the speed,
        /// so a click during a hover raises it from hoverSpeed to clickSpeed.
        /// </summary>
        private void StartScrolling(float speed)
        {
            if (!isScrolling)
            {
                isScrolling = true;
                StopAllCoroutines();
            }
            
            currentSpeed = speed;
        }

        /// <summary>
        /// Any hover exit or click release stops scrolling, even if the other input is still
        /// active, and schedules MoveBackToZero once.
        /// </summary>
        private void StopScrolling()
        {
            if (isScrolling)
            {
                isScrolling = false;
                currentSpeed = 0;
            
                StopAllCoroutines();
                StartCoroutine(MoveBackToZero());
            }
        }

        /// <summary>
        /// After waitForScrollBack seconds, 3 by default, the row animates back to normalized
        /// position zero unless scrolling starts again first.
        /// </summary>
        private IEnumerator MoveBackToZero()
        {
            yield return new WaitForSeconds(waitForScrollBack);
            scrollRectHelper.AnimateToNormalizedPosition(Vector2.zero);
        }
    }
}
