/*
 * Holds a tooltip's content, either as a fixed Text or a localization key, plus an optional
 * headline, color and arrow setting, and passes them to ToolTipController. ShowToolTip resolves
 * the text, picks the plain or headline overload and subscribes to OnCloseToolTip so the screen's
 * back button can close it; HideToolTip undoes both. OnDisable also asks the controller to hide,
 * which only has an effect when this component owns the current tooltip.
 */
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Common.Unity.UI.ToolTips
{
    public class ToolTipComponent : MonoBehaviour
    {
        [SerializeField]
        private string textLocaKey;
        private string text;

        [SerializeField]
        private bool showHeadlineAndArrow;

        [SerializeField]
        private string headlineTextLocaKey;
        [SerializeField]
        private Color headlineColor;

        [SerializeField]
        private string translatedText;

        [SerializeField]
        private string translatedHeadline;

        public string TextLocaKey
        {
            get { return this.textLocaKey; }
            set { this.textLocaKey = value; }
        }

        /// <summary>
        /// When set, this takes precedence over headlineTextLocaKey.
        /// </summary>
        public string HeadlineText { get; set; }

        public bool ShowHeadlineAndArrow
        {
            get { return this.showHeadlineAndArrow; }
            set { this.showHeadlineAndArrow = value; }
        }

        public string HeadlineTextLocaKey
        {
            get { return this.headlineTextLocaKey; }
            set { this.headlineTextLocaKey = value; }
        }

        public Color HeadlineColor
        {
            get { return this.headlineColor; }
            set { this.headlineColor = value; }
        }

        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        /// <summary>
        /// Empty hook that subclasses can override.
        /// </summary>
        protected virtual void Awake()
        {
        }

        private void OnDisable()
        {
            if (ToolTipController.Instance != null)
            {
                ToolTipController.Instance.HideToolTip(this);
            }
        }

        public void ShowToolTip()
        {
            // Nothing to show when both the key and the fixed text are empty.
            if ((string.IsNullOrEmpty(this.textLocaKey) && string.IsNullOrEmpty(this.text)))
            {
                return;
            }

            // A non-null Text wins; otherwise the key is wrapped in an LString, which converts to
            // a string here. An empty but non-null Text therefore blocks the key and nothing is
            // shown.
            string tooltip = this.text ?? new LString(this.textLocaKey);

            if (!string.IsNullOrEmpty(tooltip))
            {
                if (this.showHeadlineAndArrow)
                {
                    string tooltipHeadline = this.HeadlineText ?? new LString(this.headlineTextLocaKey);
                    // The optional headline flag defaults to true here.
                    ToolTipController.Instance.ShowToolTip(tooltip, tooltipHeadline, this.headlineColor, this);
                }
                else
                {
                    ToolTipController.Instance.ShowToolTip(tooltip, this);
                }

                // Each successful show adds one handler and each successful HideToolTip removes
                // one.
                ToolTipController.Instance.OnCloseToolTip += this.OnCloseTooltip;
            }
        }

        private void OnCloseTooltip()
        {
            this.HideToolTip();
        }

        public void HideToolTip()
        {
            // Repeats the checks in ShowToolTip, so only a component that could have shown a
            // tooltip reaches the controller.
            if ((string.IsNullOrEmpty(this.textLocaKey) && string.IsNullOrEmpty(this.text)))
            {
                return;
            }

            string tooltip = this.text ?? new LString(this.textLocaKey);

            if (!string.IsNullOrEmpty(tooltip))
            {
                ToolTipController.Instance.HideToolTip(this);

                ToolTipController.Instance.OnCloseToolTip -= this.OnCloseTooltip;
            }
        }
    }
}
