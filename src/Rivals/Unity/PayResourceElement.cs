/*
 * Shows one unpaid resource type in the payment panel as a colored image plus a count, and hides
 * itself when the count is not positive. The amount can be stored without refreshing the display,
 * so a fly-in particle can arrive first. ParticleActive stays true from SpawnParticle until the
 * particle mover invokes ParticleFinished, and the pay indicator polls it before refreshing the
 * count.
 */
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Rivals.Unity
{
    public class PayResourceElement : MonoBehaviour
    {
        [SerializeField] Text resourceText;
        [SerializeField] MoveParticleSystemToUI chooseResourcesParticlesToUI;
        [SerializeField] Image image;

        RivalsCardAttribute resource;
        public bool ParticleActive { get; private set; }
        public RivalsCardAttribute Resource
        {
            get
            {
                return resource;
            }
            set
            {
                resource = value;
                // Assigning a resource recolors the image at once from the shared color mapping.
                image.color = RivalsColorHelper.Instance.RivalsColorMapping.GetColorForAttribute(Resource);
            }
        }
        public int Amount { get; private set; }


        public void UpdateAmountInstantly(int amount)
        {
            Amount = amount;
            UpdateVisuals();
        }

        /// <summary>
        /// Stores the new amount but leaves the text and visibility unchanged until UpdateVisuals
        /// runs, so the shown count can lag behind Amount.
        /// </summary>
        public void UpdateAmountWithoutVisualUpdate(int changeAmount)
        {
            Amount = changeAmount;
        }

        public void UpdateVisuals()
        {
            bool setActive = Amount > 0;
            // A count of zero or less deactivates the whole element; paying 1 down to 0 hides it.
            gameObject.SetActive(setActive);

            resourceText.text = Amount.ToString();
        }

        public void SpawnParticle(ParticleSystem ps, Vector3 from)
        {
            ParticleActive = true;

            chooseResourcesParticlesToUI.SpawnParticles(ps, from, ParticleFinished);
        }

        public void ParticleFinished()
        {
            ParticleActive = false;
        }
    }
}
