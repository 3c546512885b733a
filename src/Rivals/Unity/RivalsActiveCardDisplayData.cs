/*
 * Asset data for the active card display, where each entry names one card and the game contexts
 * during which it is shown. A context listed under several cards resolves to the first one in list
 * order.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using UnityEngine;

namespace Rivals.Unity
{
    [System.Serializable]
	[CreateAssetMenu(menuName = "Rivals/ActiveCardDisplayData")]
    public class RivalsActiveCardDisplayData : ScriptableObject
    {
        public List<ActiveCardMultipleContextMapping> cardContextMapping = new List<ActiveCardMultipleContextMapping>();
    }

    [System.Serializable]
    public class ActiveCardMultipleContextMapping
    {
        public RivalsCardIds cardID;

        public List<RivalsGameActionContextId> displayContextIDs = new List<RivalsGameActionContextId>();
    }
}
