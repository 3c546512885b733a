/*
 * Shared base for the particle animators, holding the particle template, the reference settings
 * and a per-item cap. With onlyOneParticlePerItem set, GetAmount turns 5 into 1 and leaves 0 as 0;
 * otherwise the amount passes through unchanged.
 */
using UnityEngine;
using GameLogic = Cyrevio.GameLogic;
using Cyrevio.Unity.UI.Cards;

namespace Cyrevio.Unity.UI.Particles
{
    public class ParticleAnimationsBase : MonoBehaviour
    {
        [SerializeField]
        protected FollowUiOrGameObject particleTemplate;

        [SerializeField]
        protected ParticleAnimationsRefs refs;

        [SerializeField]
        private bool onlyOneParticlePerItem = true;

        protected int GetAmount(int amount)
        {
            return onlyOneParticlePerItem ? Mathf.Min(1, amount) : amount;
        }

        protected abstract class AnimationTaskBase
        {
            public Vector3 from;
            public GameLogic.Model.Advanced.ResourceIndex resource;
            public int amount;
            public int playerIdx;
        }
    }
}
