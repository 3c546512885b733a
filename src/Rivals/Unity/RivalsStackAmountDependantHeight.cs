using UnityEngine;

namespace Rivals.Unity
{
    /// <summary>
    /// Adjusts the position of the attached transform object (target) depending on the stack
    /// height (amount) using a specific pattern
    /// </summary>
    public class RivalsStackAmountDependantHeight : MonoBehaviour
    {
        /// <summary> defines the point where the card is assumed to have the minimal height </summary>
        private const int minAmount = 1;

        /// <summary> defines the point where the card is assumed to have the maximal height after minAmount </summary>
        private const int maxAmount = 23;

        /// <summary> lower bound of change of the height of the card </summary>
        private const float minAmountHeightY = -0.225f;

        /// <summary> upper bound of change of the height of the card </summary>
        private const float maxAmountHeightY = 0;
        
        /// <summary> position of the card where the amount is zero </summary>
        private const float zeroHeightY = -0.3f;
        
        /// <summary> the height of a card is multiplied with each amount to achieve a transparent stack sight behind it </summary>
        private const float stepHeightY = 0.010227272f;
        
        [SerializeField]
        private Transform targetTransform;

        /// <summary>
        /// Adjusts the attached target transform dependant on the given amount of cards.
        /// </summary>
        /// <param name="amount"></param>
        public void AdjustHeightToAmount(int amount)
        {
            // Amounts outside 0 to maxAmount are clamped, so negative counts show as an empty pile
            // and anything above 23 as 23.
            float value = Mathf.Clamp(amount, 0, maxAmount);

            // localPosition returns a struct copy, so only y is changed here and the whole vector
            // is written back below.
            Vector3 newPosition = targetTransform.localPosition;

            if (value == 0)
            {
                // The card itself is transparent as the one transparent card (zero card pile display) should be at the bottom of the stack.
                newPosition.y = zeroHeightY;
            }
            else
            {
                // Height rises linearly per card, e.g. 1 gives -0.225 + 0.0102 = -0.2148, and 23
                // gives -0.225 + 0.2352 = 0.0102.
                newPosition.y = minAmountHeightY + value * stepHeightY;
            }

            targetTransform.localPosition = newPosition;  
        }
    }
}
