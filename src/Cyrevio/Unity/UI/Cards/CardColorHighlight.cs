/*
 * Drives a card's highlight overlay through a FadeToColor. It shows playable or not-playable
 * colors, a pulsing will-play state and a discard color, and turn ownership switches the overlay
 * on or off.
 */
namespace Cyrevio.Unity.UI.Cards
{
    using Common.Unity.UI;
    using UnityEngine;

    public class CardColorHighlight : MonoBehaviour
    {
        [SerializeField]
        private FadeToColor highlightFadeColor;

        [SerializeField]
        private Color playableColor = Color.green;

        [SerializeField]
        private Color willPlayColor = Color.green;

        [SerializeField]
        private Color willPlayColorFaded = new Color(Color.green.r, Color.green.g, Color.green.b, 0.5f);

        [SerializeField]
        private Color notPlayableColor = Color.gray;

        [SerializeField]
        private Color discardColor = Color.red;

        /// <summary>
        /// This remembers the last playability, so ending will-play can restore the right color.
        /// </summary>
        private bool isPlayableCard = false;
        private bool willPlayInProgress = false;

        public void Setup()
        {
            this.SetIsMyTurn(true);
        }

        public void SetWillPlay(bool willPlay)
        {
            // Only changes of state act here. Calling with true twice does not restart the pulse.
            if (!willPlayInProgress && willPlay)
            {
                WillPlayFadeIn();
            }
            else if (willPlayInProgress && !willPlay)
            {
                // Leaving will-play fades back to the color for the last stored playability.
                this.SetIsPlayable(isPlayableCard);
            }
            willPlayInProgress = willPlay;
        }

        /// <summary>
        /// Each fade's completion callback starts the opposite fade. This makes the color pulse
        /// between full and half-alpha will-play color.
        /// </summary>
        private void WillPlayFadeIn()
        {
            highlightFadeColor.FadeTo(willPlayColor, false, WillPlayFadeOut);
        }

        private void WillPlayFadeOut()
        {
            highlightFadeColor.FadeTo(willPlayColorFaded, false, WillPlayFadeIn);
        }

        public void SetIsPlayable(bool isPlayable)
        {
            isPlayableCard = isPlayable;
            highlightFadeColor.FadeTo(isPlayable ? playableColor : notPlayableColor, false, null);
        }

        public void SetIsMyTurn(bool mine)
        {
            highlightFadeColor.gameObject.SetActive(mine);
        }

        public void SetDiscardCard()
        {
            // The overlay may be hidden because it is not this player's turn, so it is shown
            // before fading to the discard color.
            this.highlightFadeColor.gameObject.SetActive(true);
            this.highlightFadeColor.FadeTo(this.discardColor, false, null);
        }
    }
}
