/*
 * Animates a Text label counting up from zero to an integer target, with an optional suffix added
 * after every shown value. SetValue stores the target and starts the UpdateText coroutine when the
 * object is active and the target is positive; otherwise it shows zero straight away. Each frame
 * the coroutine adds target*deltaTime/timeToValue, with a minimum step of one, so the count takes
 * about timeToValue seconds. Disabling stops the count and resets it to zero, and OnEnable
 * restarts it if the target has not been reached.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.scripts.Common.Unity.UI
{
    [RequireComponent(typeof(Text))]
    public class TextValueCounter : MonoBehaviour
    {
        private int target = 0;
        private int current = 0;
        [SerializeField]
        private float timeToValue = 1;
        private Text text;
        private float currentTime = 0;
        private string suffix = string.Empty;

        private void OnEnable()
        {
            if (current != target)
            {
                StartCoroutine(UpdateText());
            }
        }

        private void OnDisable()
        {
            this.current = 0;
            StopAllCoroutines();
        }

        public void SetValue(int value, string suffixText = null)
        {
            // The Text is fetched here rather than in Awake, so SetValue must run before OnEnable
            // can successfully restart a count.
            this.text = GetComponent<Text>();
            this.target = value;
            this.suffix = suffixText??string.Empty;
            this.current = 0;
            // A zero or negative target is never animated; the label shows "0" plus the suffix
            // instead.
            if (gameObject.activeInHierarchy && target > 0)
            {
                StartCoroutine(UpdateText());
            }
            else
            {
                this.text.text = "0" + suffix;
            }
        }

        private IEnumerator UpdateText()
        {
            this.currentTime = 0;
            
            do
            {
                this.text.text = this.current.ToString() + suffix;
                yield return new WaitForEndOfFrame();

                // Example: deltaTime 0.016 s, timeToValue 1 and target 500 give a step of 8, so
                // the count finishes in about 63 frames.
                float value = Time.deltaTime/this.timeToValue;
                float inc = value*this.target;

                // The minimum step keeps small targets moving: with target 10 the computed 0.16
                // would truncate to zero and the loop would never reach the target.
                if (inc < 1)
                {
                    inc = 1;
                }

                this.current += (int)inc;

                // Steps can overshoot, so clamping is what lets the exact-equality loop test end.
                if (this.current > this.target)
                {
                    this.current = this.target;
                }
            }
            while (this.target != this.current);

            this.text.text = this.target.ToString() + suffix;
        }
    }
}
