/*
 * Mobile stack-search view that lists the searched cards in a horizontal scroll carousel. Each
 * card is scaled by its distance from this component's position, and the carousel snaps to the
 * nearest card once input is released. Card elements are pooled across searches. SetupCardElements
 * rebuilds the active list and evenly spaced normalized snap points, OnScroll picks the snap
 * target, and Update eases toward it. Cancel and confirm only hide the view here and are virtual
 * for subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.View;
using UnityEngine;
using UnityEngine.UI;

namespace Rivals.Unity
{
    public class RivalsStackSearchMobileUIBase : RivalsStackSearchBaseUI
    {
        [SerializeField]
        [Header("Stack Search Mobile UI:")]
        ScrollRect scrollRect;
        [SerializeField]
        GameObject contentParent;
        [SerializeField]
        RivalsStackSearchBaseElement elementPrefab;
        [SerializeField]
        float shrink;
        [SerializeField]
        float maxDistance;
        [SerializeField]
        float minSize;
        [SerializeField]
        float maxSize;
        [SerializeField]
        float snapSpeed;
        [SerializeField]
        RivalsStackSearchButton hideButton;
        [SerializeField]
        protected RivalsStackSearchButton cancelButton;
        [SerializeField]
        protected RivalsStackSearchButton confirmButton;
        [SerializeField]
        protected GameObject confirmButtonTextParent;
        [SerializeField]
        protected Text confirmButtonText;
        [SerializeField]
        protected Image confirmButtonImage;


        protected bool canBeCancelled;
        protected RivalsStackSearch search;
        protected List<RivalsStackSearchBaseElement> elementList = new List<RivalsStackSearchBaseElement>();
        protected List<RivalsStackSearchBaseElement> activeElementList = new List<RivalsStackSearchBaseElement>();

        /// <summary>
        /// Normalized horizontal positions, one per active card, evenly spaced from 0 to 1.
        /// </summary>
        float[] points;
        float stepSize;
        float target;
        bool snap;

        protected override void Start()
        {
            base.Start();

            scrollRect.onValueChanged.AddListener(OnScroll);
            hideButton.SetOnClickHandler(OnHideButton);
            cancelButton.SetOnClickHandler(OnClickedCancel);
            confirmButton.SetOnClickHandler(OnClickedConfirm);
        }

        void Update()
        {
            if(!isContentShown)
            {
                return;
            }

            // Snaps only while Input.anyKey is false, so it does not pull against a held key or
            // mouse button.
            if(!Input.anyKey && snap)
            {
                // Each frame covers a deltaTime times snapSpeed fraction of the remaining gap;
                // snapping stops once the position approximately equals the target.
                scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, target, Time.deltaTime * snapSpeed);
                if(Mathf.Approximately(scrollRect.horizontalNormalizedPosition, target))
                {
                    snap = false;
                }
            }
        }

        public override void SetupAndShow(RivalsStackSearch newSearch, bool canCancel)
        {
            Show();
            canBeCancelled = canCancel;
            search = newSearch;
            List<RivalsGameCardState> cards = search.GetStackCards();

            SetupCardElements(cards);

            cancelButton.gameObject.SetActive(canBeCancelled);
        }

        protected void SetupCardElements(List<RivalsGameCardState> cards)
        {
            activeElementList.Clear();

            for(int i = 0; i < cards.Count; i++)
            {
                RivalsStackSearchBaseElement element;
                // Pooled elements are reused by index; new ones are instantiated under the content
                // parent and scaled at end of frame rather than immediately.
                if(elementList.Count > i)
                {
                    element = elementList[i];
                    element.gameObject.SetActive(true);
                }
                else
                {
                    element = Instantiate(elementPrefab, contentParent.transform, false);
                    StartCoroutine(DelayedUpdateScaleAndGetDistance(element));
                    elementList.Add(element);
                }

                element.SetupElement(cards[i], i);
                activeElementList.Add(element);
            }

            // Pooled elements beyond the card count are hidden but kept for later searches.
            for(int i = cards.Count; i < elementList.Count; i++)
            {
                elementList[i].gameObject.SetActive(false);
            }

            points = new float[activeElementList.Count];
            // Example: 5 cards give stepSize 0.25 and points 0, 0.25, 0.5, 0.75, 1; a single card
            // gives stepSize 0 and one point at 0.
            stepSize = activeElementList.Count > 1 ? 1f / (activeElementList.Count - 1) : 0f;
            for(int i = 0; i < activeElementList.Count; i++)
            {
                points[i] = (i) * stepSize;
            }

            scrollRect.horizontalNormalizedPosition = 0;
        }

        void OnScroll(Vector2 delta)
        {
            float shortestDistance = float.PositiveInfinity;

            for(int i = 0; i < activeElementList.Count; i++)
            {
                // The active elements are the first entries of elementList in the same order, so
                // index i matches points[i].
                float dist = UpdateScaleAndGetDistance(elementList[i]);
                if(shortestDistance > dist)
                {
                    shortestDistance = dist;
                    target = points[i];
                }
            }

            // Any scroll change re-arms snapping, including changes made by the snapping lerp
            // itself.
            snap = true;
        }

        float UpdateScaleAndGetDistance(RivalsStackSearchBaseElement element)
        {
            float dist = Vector3.Distance(transform.position, element.transform.position);
            Vector3 localScale = element.transform.localScale;
            // Scale falls linearly with distance: with shrink 0.5 and maxDistance 10, a distance
            // of 4 gives 0.8, which is then clamped to the minSize..maxSize range.
            float scaleDelta = 1f - (dist * shrink / maxDistance);
            scaleDelta = Mathf.Clamp(scaleDelta, minSize, maxSize);
            element.transform.localScale = new Vector3(scaleDelta, scaleDelta, scaleDelta);
            return dist;
        }

        IEnumerator DelayedUpdateScaleAndGetDistance(RivalsStackSearchBaseElement element)
        {
            yield return new WaitForEndOfFrame();

            UpdateScaleAndGetDistance(element);
        }

        void OnHideButton(int index)
        {
            ToggleContent();
        }

        protected virtual void OnClickedCancel(int unused = -1)
        {
            Hide();
        }

        protected virtual void OnClickedConfirm(int unused = -1)
        {
            Hide();
        }
    }
}
