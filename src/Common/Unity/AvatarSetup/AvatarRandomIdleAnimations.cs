/*
 * Animator state behaviour that, while its state plays, fires a weighted random idle trigger every
 * few seconds. A countdown is reset to a random delay between the min and max fields each time it
 * drops below zero. A trigger is set only if the current state is named ownStateName, and it is
 * chosen by weighted selection over subStateProbabilities.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Common.Unity.AvatarSetup
{
    public class AvatarRandomIdleAnimations : StateMachineBehaviour
    {
        [Serializable]
        public class StateProbability
        {
            public string trigger;
            public float probability = 1;
        }

        [SerializeField] private string ownStateName;

        [FormerlySerializedAs("stateProbabilities")] 
        [SerializeField] private StateProbability[] subStateProbabilities;

        /// <summary>
        /// Starts at zero, so the first update fires at once. The value persists between state
        /// entries.
        /// </summary>
        private float currentTime = 0;

        [SerializeField] private float minRandomTimeTillNextIdle = 3f;
        [SerializeField] private float maxRandomTimeTillNextIdle = 7f;

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            currentTime -= Time.deltaTime;
            if (currentTime < 0)
            {
                // The countdown is reset even when the name check below fails, so a full new delay
                // then passes before the next try.
                currentTime = UnityEngine.Random.Range(minRandomTimeTillNextIdle, maxRandomTimeTillNextIdle);
                
                if (stateInfo.IsName(ownStateName))
                {
                    string trigger = GetNextIdleTrigger();
                    animator.SetTrigger(trigger);
                }
            }
        }

        /// <summary>
        /// Example: weights 1 and 3 give a total of 4; a random value of 2.5 is not below 1 but is
        /// below 4, so the second trigger wins. The float Range can return the total itself, and
        /// weights can all be zero; in both cases no step exceeds the value and the fallback is
        /// used.
        /// </summary>
        private string GetNextIdleTrigger()
        {
            float totalProbabilities = 0;
            foreach (var e in subStateProbabilities)
            {
                totalProbabilities += e.probability;
            }

            float randomProbabilityValue = UnityEngine.Random.Range(0f, totalProbabilities);

            float stepProb = 0;
            foreach (var e in subStateProbabilities)
            {
                stepProb += e.probability;
                if (stepProb > randomProbabilityValue)
                {
                    return e.trigger;
                }
            }

            // takes first one as fallback
            return subStateProbabilities[0].trigger;
        }
    }
}
