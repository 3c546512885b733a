/*
 * Tints every configured particle system, sprite renderer and UI image with one color, given
 * either directly or as a player slot id that is turned into that slot's HUD color. When enabled,
 * and only if ignoreStartColor is off and setDefaultColor is on, it applies the default highlight
 * color from RivalsColorHelper. If that singleton does not exist yet, a coroutine retries at the
 * end of each frame until it does.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Unity.UI
{
    public class HighlightColorHelper : MonoBehaviour
    {
        [SerializeField] ParticleSystem[] psArray;
        [SerializeField] SpriteRenderer[] spriteRenderers;
        [SerializeField] Image[] images;
        [SerializeField] bool setDefaultColor;
        [SerializeField] bool ignoreStartColor;

        /// <summary>
        /// Bounds of the random playback speed each particle system gets when recolored, so systems
        /// recolored together run at differing speeds between 0.8 and 1.2.
        /// </summary>
        [Range(0.5f, 1f)] float minSpeed = 0.8f;
        [Range(1f, 1.5f)] float maxSpeed = 1.2f;

        private void OnEnable()
        {
            if (ignoreStartColor)
            {
                return;
            }

            if (setDefaultColor)
            {
                if (RivalsColorHelper.Instance != null)
                {
                    SetHighlightColor(RivalsColorHelper.Instance.RivalsColorMapping.GetDefaultHighlightColor());
                }
                else
                {
                    StartCoroutine(CheckDefaultColorAfterOneFrame());
                }
            }
        }

        public void SetHighlightColor(int playerID)
        {
            SetHighlightColor(Cyrevio.GameLogic.Utilities.ColorHelper.GetHudColorBySlotId(playerID));
        }

        /// <summary>
        /// Sets color of all particle systems, sprite renderers and images to the specified color
        /// </summary>
        public void SetHighlightColor(Color color)
        {
            foreach (var ps in psArray)
            {
                // Stopping and replaying restarts emission, so newly emitted particles carry the
                // new start color and the fresh random speed.
                ps.Stop();
                ps.startColor = color;
                ps.playbackSpeed = Random.Range(minSpeed, maxSpeed);
                ps.Play();
            }

            foreach (var sp in spriteRenderers)
            {
                sp.color = color;
            }

            foreach (var img in images)
            {
                img.color = color;
            }
        }

        private IEnumerator CheckDefaultColorAfterOneFrame()
        {
            yield return new WaitForEndOfFrame();

            if (RivalsColorHelper.Instance != null)
            {
                SetHighlightColor(RivalsColorHelper.Instance.RivalsColorMapping.GetDefaultHighlightColor());
            }
            else
            {
                // Retries with no limit; the loop ends only when RivalsColorHelper.Instance
                // appears or the GameObject is deactivated or destroyed.
                StartCoroutine(CheckDefaultColorAfterOneFrame());
            }
        }
    }
}
