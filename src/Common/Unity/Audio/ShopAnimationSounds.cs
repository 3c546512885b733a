/*
 * Plays the shop's open and close sounds, and gates each one on the playback speed of the
 * Animator's current state on layer 0. Open-phase sounds play only while that speed is positive,
 * and the close scrape plays only when it is not.
 */
using UnityEngine;

namespace Common.Unity.Audio
{
    public class ShopAnimationSounds : MonoBehaviour
    {
        private Animator animator;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Looks only at the current state of layer 0; a speed of zero or less counts as not
        /// opening.
        /// </summary>
        bool IsPlayingOpenShop()
        {
            return animator.GetCurrentAnimatorStateInfo(0).speed > 0;
        }

        public void PlaySoundWoodScrape()
        {
            if (!IsPlayingOpenShop())
            {
                return;
            }
            AudioResources.Play(FX.ShopOpenAnimationWoodScrap);
        }

        public void PlaySoundCoins()
        {
            if (!IsPlayingOpenShop())
            {
                return;
            }
            AudioResources.Play(FX.ShopOpenAnimationCoins);
        }

        public void PlaySoundWoodClose()
        {
            if (!IsPlayingOpenShop())
            {
                return;
            }
            AudioResources.Play(FX.ShopOpenAnimationWoodClose);
        }

        /// <summary>
        /// This method has no direction check, so the hook sound plays whether the shop is opening
        /// or closing.
        /// </summary>
        public void PlaySoundHookClose()
        {
            AudioResources.Play(FX.ShopOpenAnimationHookClose);
        }

        public void PlaySoundCloseShopWoodScrape()
        {
            if (IsPlayingOpenShop())
            {
                return;
            }
            AudioResources.Play(FX.ShopCloseAnimationWoodScrap);
        }
    }
}
