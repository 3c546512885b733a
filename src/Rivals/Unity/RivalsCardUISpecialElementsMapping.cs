/*
 * Inspector-editable pairing of a card id with the objects RivalsCardUI activates for that card
 * and deactivates for every other card.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.Unity
{
    [System.Serializable]
    public class RivalsCardUISpecialElementsMapping
    {
        public Rivals.GameLogic.Model.RivalsCardIds cardID = Rivals.GameLogic.Model.RivalsCardIds.EOG_Harbor;
        public List<GameObject> enableSpecialUIElements = new List<GameObject>();
    }
}
