/*
 * Keeps a card's scale at parent width divided by its own unscaled width. Awake applies the ratio
 * with ScaleInstantly, and Update calls scaleTo.Scale again whenever the target no longer matches
 * or the parent's width changes. DragCard turns this component off during a drag so the two don't
 * fight over the scale.
 */
using Common.Unity.UI;
using UnityEngine;

namespace Cyrevio.Unity.UI.Cards
{
    public class ScaleCardToParent : MonoBehaviour
    {
        [SerializeField] private ScaleTo scaleTo;

        private RectTransform rectTx;
        private float widthBefore;

        private void Awake()
        {
            rectTx = GetComponent<RectTransform>();
            // widthBefore starts at 0, so this check only skips the initial scale when the
            // parent's width is about zero.
            if (!Mathf.Approximately(widthBefore, ((RectTransform) transform.parent).rect.width))
            {
                widthBefore = ((RectTransform) transform.parent).rect.width;

                float requiredScale = GetScale();
                scaleTo.ScaleInstantly(requiredScale);
            }
        }
        private void Update()
        {
            // The first check restores the ratio after anything else changes scaleTo's target. The
            // second catches the parent being resized.
            if (!Mathf.Approximately(scaleTo.TargetScale, GetScale())||
                !Mathf.Approximately(widthBefore, ((RectTransform) transform.parent).rect.width))
            {
                ScaleToParent();
            }
        }

        private void ScaleToParent()
        {
            widthBefore = ((RectTransform) transform.parent).rect.width;

            float requiredScale = GetScale();
            scaleTo.Scale(requiredScale);
        }

        private float GetScale()
        {

            float width = rectTx.rect.width;
            return widthBefore/width;
        }
    }
}
