/*
 * Holds the particle animation settings set up in the inspector: resource colours and UI anchors,
 * timing delays, the hidden and card colours, and the local resource highlight. The particle
 * animation components read these through the getters.
 */
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.UI.Cards;
using UnityEngine;
using Cyrevio.Unity.UI.Resources;
using System.Collections.Generic;

namespace Cyrevio.Unity.UI.Particles {
    public class ParticleAnimationsRefs : MonoBehaviour {
        /// <summary>
        /// Links a resource to the UI rect that particles start from or fly to and the colour
        /// particles use for it.
        /// </summary>
        [System.Serializable]
        public class ResourceSettings {
            public ResourceIndex resource;
            public RectTransform rectTx;
            public Color color;
        }

        [SerializeField]
        private FollowUiOrGameObject particleTemplate;

        /// <summary>
        /// Lets Unity load values saved under the field name settings into this list.
        /// </summary>
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("settings")]
        private List<ResourceSettings> resourceSettings;
        [SerializeField]
        private ColorHighlight localPlayerResourceHighlight;
        [SerializeField]
        private float delayPerSingleResource = 0.05f;
        [SerializeField]
        private float delayBetweenResources = 0.1f;
        [SerializeField]
        private Color cardsColor = Color.white;
        [SerializeField]
        private Color hiddenColor = Color.gray;

        public float DelayPerSingleResource {
            get { return delayPerSingleResource; }
        }

        public float DelayBetweenResources {
            get { return delayBetweenResources; }
        }

        public Color HiddenColor {
            get { return hiddenColor; }
        }

        public ColorHighlight LocalPlayerResourceHighlight {
            get { return localPlayerResourceHighlight; }
        }

        /// <summary>
        /// Returns the first entry for the resource, or null when none is configured.
        /// </summary>
        public ResourceSettings GetParticleSettings(ResourceIndex resource) {
            return resourceSettings.Find(p => p.resource == resource);
        }

		public Color GetCardColor() {
			return cardsColor;
		}
	}
}
