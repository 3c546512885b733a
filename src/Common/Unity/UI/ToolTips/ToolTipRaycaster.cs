/*
 * Drives tooltips for objects found under the mouse by UGBHelpers.GetMouseRayObject. Only on
 * frames where the mouse has moved, it shows the ToolTipComponent of the object under the mouse.
 * It hides the previous tooltip when the hit object changes, nothing is hit, or the pointer is
 * over UI. On mobile the component destroys itself in Awake, so it only runs elsewhere.
 */
using Common.Unity.Utilities;

using UnityEngine;
using UnityGameBase.Core.Utils;

namespace Common.Unity.UI.ToolTips
{
    public class ToolTipRaycaster : MonoBehaviour
    {
        private ToolTipComponent currentTooltip;
        private Vector3 lastPos;
        private GameObject lastToolTipObject;

        #region MonoBehaviour methods
        private void Awake()
        {
            if (GameRoot.IsMobile())
            {
                Destroy(this);
            }
        }

        private void Update()
        {
            // Frames without mouse movement are skipped, so a still mouse does not re-check the
            // same object.
            if (lastPos == Input.mousePosition)
            { // prevent redundant hovering hits
                return;
            }
            this.lastPos = Input.mousePosition;

            // Over a UI element the world tooltip is hidden and no ray is used.
            if (Utilities.Utilities.IsPointerOverGameObject())
            {
                this.CheckHideTooltip();
                return;
            }

            GameObject go = UGBHelpers.GetMouseRayObject();
            if (go == null)
            {
                this.CheckHideTooltip();
                return;
            }

            var tooltip = go.GetComponent<ToolTipComponent>();
            // Hitting the component already shown does nothing; hitting a different one hides the
            // old tooltip before showing the new one.
            if (tooltip != null && currentTooltip != tooltip)
            {
                this.CheckHideTooltip();
                currentTooltip = tooltip;
                currentTooltip.ShowToolTip();
                lastToolTipObject = go;
            }
            else if (go != lastToolTipObject)
            {
                this.CheckHideTooltip();
            }
        }
        #endregion

        private void CheckHideTooltip()
        {
            if (this.currentTooltip != null)
            {
                this.currentTooltip.HideToolTip();
                this.currentTooltip = null;
                this.lastToolTipObject = null;
            }
        }
    }
}
