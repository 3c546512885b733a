/*
 * Dissolves a card out of view and brings it back by tweening the distance value on a
 * MainMenuDissolveSource. PlayDissolve tweens from dissolveFromDistance down to
 * dissolveToDistance. It then shows a particle object for particleDuration seconds, deactivates
 * the particle and the card, and calls onFinish. PlayReverseDissolve re-activates the card and
 * tweens the same distance back up over reverseDissolveDuration.
 */
using System;
using UnityEngine;

namespace Rivals.Unity
{
    public class RivalsCardDissolver : MonoBehaviour
    {
        // Compos
        [Header("Compos:")]
        [SerializeField]
        private MainMenuDissolveSource dissolveSourceCompo;
        [SerializeField]
        private GameObject rivalsCard;
        [SerializeField]
        private GameObject dissolveParticle;
        [SerializeField]
        private GameObject dissolveParticleSmall;

        /// <summary>
        /// Empty config created in Awake and shared by every particle timer. PlayDissolve therefore
        /// relies on Awake having run.
        /// </summary>
        private GoTweenConfig dummyTweenConfig;

        // Values
        [Header("Values:")]
        [SerializeField]
        private float dissolveFromDistance = 1.8f;
        [SerializeField]
        private float dissolveToDistance = .5f;
        [SerializeField]
        private float duration = .5f;
        [SerializeField]
        private float reverseDissolveDuration = .7f;
        [SerializeField]
        private float particleDuration = 1f;


        private void Awake()
        {
            dummyTweenConfig = new GoTweenConfig();
        }

        /// <summary>
        /// useSmallparticle only chooses which particle object is toggled; the distances and
        /// durations stay the same.
        /// </summary>
        public void PlayDissolve(bool useSmallparticle = false, Action onFinish = null)
        {
            GameObject targetParticle = dissolveParticle;
            if (useSmallparticle)
            {
                targetParticle = dissolveParticleSmall;
            }

            // Tween dissolve here
            dissolveSourceCompo.TweenDissolveDistance(dissolveFromDistance, dissolveToDistance, duration, () =>
             {
                 targetParticle.SetActive(true);

                // With no properties in the config, this tween only waits particleDuration seconds
                // before its completion callback runs.
                GoTween tween = new GoTween(this, particleDuration, dummyTweenConfig, absTween =>
                {
                    targetParticle.SetActive(false);
                    rivalsCard.SetActive(false);
                    if (onFinish != null)
                    {
                        onFinish();
                    }
                });

                Go.addTween(tween);
                tween.play();
             });
        }

        public void PlayReverseDissolve(Action onFinish = null)
        {
            // The card must be active again before the distance tweens back, because PlayDissolve
            // left it deactivated.
            rivalsCard.SetActive(true);
            dissolveSourceCompo.TweenDissolveDistance(dissolveToDistance, dissolveFromDistance, reverseDissolveDuration, () =>
            {
                if (onFinish != null)
                {
                    onFinish();
                }
            });
        }
    }
}
