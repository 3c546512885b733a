/*
 * Asset tables that map Rivals action ids and context ids to bubble entries, plus the entry used
 * for the next-phase prompt. Both lookups scan their list in order and return the first match's
 * bubble. They return null when nothing matches, and the controller then shows nothing for that
 * event.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using UnityEngine;

namespace Rivals.Unity.UI.BubbleSystem
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Rivals/BubbleSystem/BubbleMapping")]
    public class BubbleMapping : ScriptableObject
    {
        public List<ActionToBubbleMappingEntry> actionIdMapping;
        public List<ContextToBubbleMappingEntry> contextIdMapping;
        public BubbleMappingEntry nextPhaseBubble;

        /// <summary>
        /// If an action id is listed twice, only the earlier entry is ever returned.
        /// </summary>
        public BubbleMappingEntry GetBubbleForAction(RivalsGameActionId actionId)
        {
            foreach (ActionToBubbleMappingEntry entry in actionIdMapping)
            {
                if (entry.actionId.Equals(actionId))
                {
                    return entry.bubble;
                }
            }
            return null;
        }

        /// <summary>
        /// Consulted only when BubbleMappingSimple has no bubble for the context. Player selection
        /// is left to BubbleRule.
        /// </summary>
        public BubbleMappingEntry GetBubbleForContext(RivalsGameActionContextId contextId)
        {
            foreach (ContextToBubbleMappingEntry contextToBubbleEntry in contextIdMapping)
            {
                if (contextToBubbleEntry.contextId.Equals(contextId))
                {
                    return contextToBubbleEntry.bubble;
                }
            }
            return null;
        }

    }

    [System.Serializable]
    public class ActionToBubbleMappingEntry
    {
        public RivalsGameActionId actionId;
        public BubbleMappingEntry bubble;
    }

    [System.Serializable]
    public class ContextToBubbleMappingEntry
    {
        public RivalsGameActionContextId contextId;
        public BubbleMappingEntry bubble;
    }
}
