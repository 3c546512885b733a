/*
 * Fades the Image and/or Text on this GameObject toward the main menu's current color. While
 * enabled, the component is subscribed to the menu colors' ColorChanged event. Each change
 * restarts the fade from the Image's present color over the given duration. Only the red, green
 * and blue channels are blended; each component keeps its own alpha.
 */
using System.Collections;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace GameHub.Misc
{
    public class SetColorHelper : MonoBehaviour
    {
        private void OnEnable()
        {
            // If no MainMenu instance exists when this is enabled, nothing is subscribed and no
            // color is applied until the next enable.
            if (MonoBehaviourSingleton<MainMenu>.Instance != null)
            {
                MonoBehaviourSingleton<MainMenu>.Instance.Colors.ColorChanged += GotoColor;
                GotoColor(MonoBehaviourSingleton<MainMenu>.Instance.Colors.CurrentColor, MonoBehaviourSingleton<MainMenu>.Instance.Colors.Duration);
            }
        }

        private void OnDisable()
        {
            if (MonoBehaviourSingleton<MainMenu>.Instance != null)
                MonoBehaviourSingleton<MainMenu>.Instance.Colors.ColorChanged -= GotoColor;
        }

        public void GotoColor(Color color, float duration)
        {
            // Restarting means only the newest target color is faded toward; a fade in progress is
            // abandoned where it stands.
            StopAllCoroutines();
            StartCoroutine(GotoColorCoroutine(color, duration));
        }

        private IEnumerator GotoColorCoroutine(Color color, float duration)
        {
            var image = GetComponent<Image>();
            var label = GetComponent<Text>();

            // The label also fades from this start value, so with no Image on the object it starts
            // from white instead of from its own color.
            var imageStart = Color.white;
            if (image != null)
                imageStart = image.color;

            var time = 0f;
            while (time <= duration)
            {
                // Progress is elapsed time over duration. For example, with a duration of 0.5 and
                // 0.25 seconds elapsed, the color is halfway between start and target.
                var time01 = time > 0f ? (time / duration) : 0f;
                time01 = Mathf.Clamp01(time01);

                if (image != null)
                {
                    var targetColor = new Color(color.r, color.g, color.b, image.color.a);
                    image.color = Color.Lerp(imageStart, targetColor, time01);
                }

                if (label != null)
                {
                    var targetColor = new Color(color.r, color.g, color.b, label.color.a);
                    label.color = Color.Lerp(imageStart, targetColor, time01);
                }

                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
            }
        }
    }
}
