/*
 * Mobile variant that shows its tooltip when a Button on the same object is clicked or a Toggle on
 * it changes value. Listeners are added in OnEnable and removed in OnDisable, so they exist only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.Unity.UI.ToolTips
{
    public class ToolTipComponentMobile : ToolTipComponent
    {
        private void OnEnable()
        {
            var button = this.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(this.OnClick);
            }

            var toggle = this.GetComponent<Toggle>();
            if (toggle != null)
            {
                toggle.onValueChanged.AddListener(this.OnToggle);
            }
        }

        private void OnDisable()
        {
            var button = this.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.RemoveListener(this.OnClick);
            }

            var toggle = this.GetComponent<Toggle>();
            if (toggle != null)
            {
                toggle.onValueChanged.RemoveListener(this.OnToggle);
            }
        }

        /// <summary>
        /// The new value is ignored, so turning the toggle either on or off shows the tooltip.
        /// </summary>
        private void OnToggle(bool arg0)
        {
            this.ShowToolTip();
        }

        private void OnClick()
        {
            this.ShowToolTip();
        }
    }
}
