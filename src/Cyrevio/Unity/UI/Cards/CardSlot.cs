/*
 * Holds the serialized reference to the card component shown in one slot of the hand.
 */
using UnityEngine;

namespace Cyrevio.Unity.UI.Cards
{
    public class CardSlot : MonoBehaviour
    {
        [SerializeField]
        private CardBase card;

        public CardBase Card { get { return card; } set { card = value; } }
    }

}
