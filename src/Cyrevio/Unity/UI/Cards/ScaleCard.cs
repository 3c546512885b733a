/*
 * Switches a card between two scales, checked every frame: a scale that fits its width to the
 * slot's width, and a fixed larger factor once the card's center rises above the slot's top edge.
 * isWithinBounds records which state is applied, so scaleTo is only called when the state changes
 * or the slot's width changes. ScaleToMax(true) holds the enlarged scale and pauses Update, and
 * ScaleToMax(false) goes back to the fitted scale. Setup applies the fitted scale with
 * ScaleInstantly.
 */
using Common.Unity.UI;
using UnityEngine;

namespace Cyrevio.Unity.UI.Cards
{
    public class ScaleCard : MonoBehaviour
    {
        [SerializeField] private RectTransform normalScaleBounds;
        [SerializeField] private ScaleTo scaleTo;
        [SerializeField] private CardBase card;
        [SerializeField] private float scaleFactorIfNotWithinBounds = 2f;
        
        private RectTransform rectTx;
        private bool isWithinBounds;
        private float widthBefore;
        private Canvas ParentCanvas
        {
            get
            {
                if (parentCanvas == null)
                {
                    parentCanvas = GetComponentInParent<Canvas>();
                }
                return parentCanvas;
            }
        }
        private Canvas parentCanvas;
        /// <summary>
        /// While true, Update does nothing, so ScaleToMax has sole control of the scale.
        /// </summary>
        private bool scaledFromOutside;

        private void Awake()
        {
            rectTx = GetComponent<RectTransform>();
        }
        
        private void Update()
        {
            if (scaledFromOutside)
            {
                return;
            }
            RectTransform parent = card.Slot.transform as RectTransform;
            Vector3[] corners = new Vector3[4];
            parent.GetWorldCorners(corners);
            
            Rect rect = GetWorldRect(rectTx);

            // GetWorldCorners returns bottom-left, top-left, top-right, bottom-right, so
            // corners[2].y is the slot's top edge. The card counts as in bounds while its center
            // lies below that edge.
            bool isInBounds = rect.center.y < corners[2].y;

            // && binds tighter than ||. The card is refitted if it is in the fitted state and the
            // slot width changed (for example 200 to 240), or if it has just come back below the
            // top edge.
            if (isWithinBounds && !Mathf.Approximately(widthBefore, parent.rect.width) ||
                !isWithinBounds && isInBounds)
            {
                isWithinBounds = true;
                ScaleToParent();
            }
            else if (isWithinBounds && !isInBounds)
            {
                // Only the change from inside to outside triggers this, so scaleTo is not called
                // every frame while the card stays outside.
                isWithinBounds = false;
                ScaleToOuterBounds();
            }
        }

        private void ScaleToOuterBounds()
        {
            scaleTo.Scale(scaleFactorIfNotWithinBounds);
        }

        public void ScaleToMax(bool scale)
        {
            scaledFromOutside = scale;
            if (scale)
            {
                ScaleToOuterBounds();
            }
            else
            {
                // Forces the fitted state. If the card is actually above the slot, the next Update
                // sees isWithinBounds with !isInBounds and enlarges it again.
                isWithinBounds = true;
                ScaleToParent();
            }
        }

        private void ScaleToParent()
        {
            RectTransform parent = card.Slot.transform as RectTransform;
            
            // Stored so Update can detect a later change in the slot's width.
            widthBefore = parent.rect.width;

            float requiredScale = GetScale();
            scaleTo.Scale(requiredScale);
        }

        private float GetScale()
        {

            float width = rectTx.rect.width;
            // rect.width is the card's unscaled local width, so the ratio doesn't depend on the
            // current scale. Example: a 120-wide slot and a 240-wide card give 0.5.
            return widthBefore/width;
        }

        public void Setup()
        {
            RectTransform parent = card.Slot.transform as RectTransform;
            widthBefore = parent.rect.width;
            float requiredScale = GetScale();
            scaleTo.ScaleInstantly(requiredScale);
        }

        private Rect GetWorldRect(RectTransform rt)
        {
            Vector3[] corners = new Vector3[4];
            rt.GetWorldCorners(corners);

            Vector3 bottomleft = corners[0];
            Vector3 topRight = corners[2];

            Vector2 sizeDelta = new Vector2(topRight.x - bottomleft.x, topRight.y - bottomleft.y);
            // Builds an axis-aligned world rect from the bottom-left corner and the
            // corner-to-corner size. The z components are dropped.
            return new Rect(bottomleft,sizeDelta);
        }
    }
}
