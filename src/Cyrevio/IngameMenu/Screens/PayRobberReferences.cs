/*
 * Holds inspector-set references for the pay-robber screen: card entries for the player's cards
 * and the selected cards, the confirm button, the amount and description texts and an expandable
 * panel.
 */
using Common.Unity.UI;
using System.Collections.Generic;
using UnityEngine; 
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Cyrevio.IngameMenu.Screens
{
    public class PayRobberReferences : MonoBehaviour
    {
        [FormerlySerializedAs("giveCardEntries")]
        public List<PayRobberCardEntry> playerCards; 

        [FormerlySerializedAs("handCardEntries")]
        public List<PayRobberCardEntry> playerCardsSelected;

        public Button confirmButton; 

        public Text amount;

        public Text description;

        public ExpandablePanel eyeExpandablePanel; 
    }
}
