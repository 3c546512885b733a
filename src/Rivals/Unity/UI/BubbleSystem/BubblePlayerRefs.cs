/*
 * Per-player-slot references: parents for cloned bubbles, the outline shown while a mandatory
 * bubble is active, and the two element pools. Element 0 of each pool serves as the clone
 * template.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.Unity.UI.BubbleSystem
{

    [System.Serializable]
    public class BubblePlayerRefs
    {
        public GameObject optionalElementParent;
        public GameObject mandatoryElementParent;
        public GameObject mandatoryOutline;

        public List<BubbleElement> optionalElementList = new List<BubbleElement>();
        public List<BubbleElement> mandatoryElementList = new List<BubbleElement>();
    }
}
