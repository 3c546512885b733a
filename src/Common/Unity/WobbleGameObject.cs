/*
 * Plays a damped scale wobble: Wobble captures the local scale and starts a coroutine that scales
 * it each frame by a decaying sine for duration seconds, then restores it.
 */
using System.Collections;
using UnityEngine;

namespace Common.Unity
{
    /// <summary>A board object that wobbles (its scale swings and settles) when the player clicks it.</summary>
    public class WobbleGameObject : MonoBehaviour
    {
        [SerializeField]
        private float strength = 0.1f;

        [SerializeField]
        private float duration = 0.4f;

        [SerializeField]
        private int swings = 2;

        private Vector3 originalScale;
        private IEnumerator wobbling;

        public void Wobble()
        {
            if (wobbling != null)
            {
                StopCoroutine(wobbling);
                // Restoring before recapturing keeps a restart from taking a mid-swing scale as
                // the new base.
                transform.localScale = originalScale;
            }
            originalScale = transform.localScale;
            wobbling = DoWobble();
            StartCoroutine(wobbling);
        }

        private IEnumerator DoWobble()
        {
            float time = 0f;
            while (time < duration)
            {
                time += Time.deltaTime;
                float progress = Mathf.Clamp01(time / duration);
                // With strength 0.1 and swings 2, progress 0.125 gives factor 1 + 0.1 × sin(π/2) ×
                // 0.875 = 1.0875; the (1 − progress) term damps it to 1.
                float factor = 1f + strength * Mathf.Sin(progress * Mathf.PI * 2f * swings) * (1f - progress);
                transform.localScale = originalScale * factor;
                yield return null;
            }
            transform.localScale = originalScale;
            wobbling = null;
        }
    }
}
