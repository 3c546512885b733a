using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Common.Unity.UI
{
    /// <summary>
    /// A ScrollRect whose drag handlers do nothing, so dragging never scrolls it. Scrolling that
    /// does not use the drag handlers, such as the mouse wheel, is still inherited.
    /// </summary>
    class UnscrollableScrollRect : ScrollRect
    {
        #region IBeginDragHandler Implementation
        public override void OnBeginDrag(PointerEventData eventData)
        {
            //parent begins drag when dragging only horizontally.
            //Overridden (and empty) to prevent parent ScrollView to scroll vertically again.
        }
        #endregion

        #region IDragHandler Implementation
        public override void OnDrag(PointerEventData eventData)
        {
            //parent begins drag when dragging only horizontally.
            //Overridden (and empty) to prevent parent ScrollView to scroll vertically again.
        }
        #endregion

        #region IEndDragHandler Implementation
        public override void OnEndDrag(PointerEventData eventData)
        {
            //parent ends drag when dragging only horizontally.
            //Overridden (and empty) to prevent parent ScrollView to getting confused.
        }
        #endregion
    }
}
