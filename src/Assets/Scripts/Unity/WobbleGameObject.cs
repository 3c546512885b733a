using UnityEngine;

namespace Cyrevio.Unity
{
    /// <summary>
    /// Sits on an object of the board that wobbles briefly when it is tapped.
    /// </summary>
    public class WobbleGameObject : MonoBehaviour
    {
        [SerializeField]
        private float wobbleAngle = 8f;

        [SerializeField]
        private float wobbleDuration = 0.1f;

        private GoTweenChain wobbleChain;

        public void Wobble()
        {
            if (wobbleChain != null && wobbleChain.state == GoTweenState.Running)
            {
                return;
            }

            Quaternion rest = transform.localRotation;
            wobbleChain = new GoTweenChain();
            wobbleChain.append(new GoTween(transform, wobbleDuration, new GoTweenConfig().localRotation(rest * Quaternion.Euler(0f, 0f, wobbleAngle))));
            wobbleChain.append(new GoTween(transform, wobbleDuration, new GoTweenConfig().localRotation(rest * Quaternion.Euler(0f, 0f, -wobbleAngle))));
            wobbleChain.append(new GoTween(transform, wobbleDuration, new GoTweenConfig().localRotation(rest)));
            wobbleChain.play();
        }
    }
}
