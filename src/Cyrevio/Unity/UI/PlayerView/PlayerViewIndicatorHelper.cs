using UnityEngine;
using UnityEngine.UI;

namespace Cyrevio.Unity.UI.PlayerView
{
    /// <summary>
    /// Helper class for the PlayerView indicators on hud.
    /// </summary>
    public class PlayerViewIndicatorHelper : MonoBehaviour
    {
        /// <summary>
        /// The Text element.
        /// </summary>
        [SerializeField]
        private Text indicatorTextField;

        /// <summary>
        /// The indicator image.
        /// </summary>
        [SerializeField]
        private Image indicatorImage;

        /// <summary>
        /// The indictor Game Object.
        /// </summary>
        [SerializeField]
        private GameObject indicator;

        /// <summary>
        /// The faded out alpha.
        /// </summary>
        [SerializeField]
        private float fadedOutAlpha = 0.3f;

        /// <summary>
        /// Sets the text if the indicator image.
        /// </summary>
        /// <param name="text">Text.</param>
        public void SetText(string text)
        {
            this.indicatorTextField.text = text;
        }

        /// <summary>
        /// Shows or hides the text.
        /// </summary>
        /// <param name="show">If set to <c>true</c> show.</param>
        public void ShowText(bool show)
        {
            // Disables only the Text component; the indicator object stays active.
            this.indicatorTextField.enabled = show;
        }

        /// <summary>
        /// Tints the image.
        /// </summary>
        /// <param name="color">Color.</param>
        public void TintImage(Color color)
        {
            // This also replaces alpha, so calling it after SetAlpha undoes the fade.
            this.indicatorImage.color = color;
        }

        /// <summary>
        /// Sets the alpha.
        /// </summary>
        /// <param name="hasAlpha">If set to <c>true</c> has alpha.</param>
        public void SetAlpha(bool hasAlpha)
        {
            // Only alpha changes; the current red, green and blue are kept, so an earlier tint
            // survives.
            Color c = this.indicatorImage.color;
            // hasAlpha true fades the image to fadedOutAlpha (0.3 by default); false makes it
            // fully opaque.
            var a = hasAlpha ? this.fadedOutAlpha : 1.0f;
            Color c2 = new Color(c.r, c.g, c.b, a);
            this.indicatorImage.color = c2;
        }

        /// <summary>
        /// Shows the indicator.
        /// </summary>
        /// <param name="isIndicatorActive">If set to <c>true</c> is indicator active.</param>
        public void Show(bool isIndicatorActive)
        {
            // Toggles the whole indicator object, whatever the text and image settings.
            this.indicator.SetActive(isIndicatorActive);
        }
    }
}
