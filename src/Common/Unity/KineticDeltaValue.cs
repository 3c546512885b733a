/*
 * Decays a value from the amount last set down to zero along a curve over rolloutTime seconds;
 * decayValue recomputes Value from the time elapsed since the last setValue.
 */
using System;
using UnityEngine;

namespace Common.Unity
{

    [Serializable]
    public class KineticDeltaValue
    {
        public float rolloutTime = 1f;

        /// <summary>
        /// 1st variable is time (x), 2nd is a factor from rolloutTimeì (y)
        /// </summary>
        public AnimationCurve rolloutCurve = new AnimationCurve();

        private float startTime;
        private float startValue;

        private float currentValue;
        public float Value { get { return currentValue; } }
        
        /// <summary>
        /// Becomes true from the first frame after setValue, because Time.time stays the same
        /// within a frame.
        /// </summary>
        public bool IsDecaying { get { return startTime != Time.time; } }


        public void decayValue()
        {
            // Example: with rolloutTime 2, 1 second elapsed and a curve value of 0.25 at 0.5,
            // Value becomes 75% of the start value.
            float x = Mathf.Clamp(Time.time - startTime, 0f, rolloutTime);
            currentValue = Mathf.Lerp(startValue, 0f, rolloutCurve.Evaluate(x / rolloutTime));
        }

        public void setValue(float value)
        {
            startTime = Time.time;
            currentValue = startValue = value;
        }

        /// <summary>
        /// With the start set to zero, every later decayValue yields 0 until setValue is called
        /// again.
        /// </summary>
        public void Stop()
        {
            startValue = 0f;
        }
    }
}
