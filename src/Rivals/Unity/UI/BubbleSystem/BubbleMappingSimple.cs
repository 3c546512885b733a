/*
 * Asset mapping Rivals contexts to a bubble and to the side that should see it: the active player,
 * the inactive player, or both. The lookup fills the caller's id list along with returning the
 * bubble, so the two results belong together. It assumes a two-player match with ids 0 and 1.
 */
using Common.GameLogic.Controllers;
using Rivals.GameLogic.Model;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.Unity.UI.BubbleSystem
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Rivals/BubbleSystem/BubbleMappingSimple")]
    public class BubbleMappingSimple : ScriptableObject
    {
        public List<BubbleMappingSimpleData> simpleContextMapping = new List<BubbleMappingSimpleData>();

        /// <summary>
        /// Clears playerIDs first, so after a failed lookup the list is empty. The first entry for
        /// the context wins. If an entry enables neither flag, a bubble is returned with an empty
        /// list.
        /// </summary>
        public BubbleMappingEntry GetBubbleForContextSimple(DelayedControllerEvent delayedEvent, RivalsGameActionContextId contextID, ref List<int> playerIDs)
        {
            playerIDs.Clear();
            int activePlayer = delayedEvent.RivalsGameState.MatchState.GetActivePlayerId(delayedEvent.RivalsGameState);
            foreach(BubbleMappingSimpleData entry in simpleContextMapping)
            {
                if (!entry.contextID.Equals(contextID))
                {
                    continue;
                }

                if (entry.showForActivePlayer)
                {
                    playerIDs.Add(activePlayer);
                }
                if (entry.showForInactivePlayer)
                {
                    // The other of the two ids. For example, active player 1 gives 0 and active
                    // player 0 gives 1.
                    int inactivePlayerID = (activePlayer == 0) ? 1 : 0;
                    playerIDs.Add(inactivePlayerID);
                }

                return entry.bubble;
            }

            return null;
        }
    }

    [System.Serializable]
    public class BubbleMappingSimpleData
    {
        public RivalsGameActionContextId contextID;
        public BubbleMappingEntry bubble;
        /// <summary>
        /// By default only the active player sees the bubble.
        /// </summary>
        public bool showForInactivePlayer = false;
        public bool showForActivePlayer = true;
    }
}
