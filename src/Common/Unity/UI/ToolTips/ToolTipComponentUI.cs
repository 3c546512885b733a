/*
 * Shows the tooltip when the pointer enters this UI element and hides it when the pointer leaves,
 * using the base class's ShowToolTip and HideToolTip.
 */
using UnityEngine.EventSystems;

namespace Common.Unity.UI.ToolTips
{
    public class ToolTipComponentUI : ToolTipComponent, IPointerExitHandler, IPointerEnterHandler
    {
        #region IPointerEnterHandler

        public void OnPointerEnter(PointerEventData eventData)
        {
            ShowToolTip();
        }

        #endregion

        #region IPointerExitHandler

        public void OnPointerExit(PointerEventData eventData)
        {
            HideToolTip();
        }

        #endregion
    }
}
