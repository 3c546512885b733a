/*
 * An asset that maps game action ids to bubble entries, each of which carries a sprite and a key,
 * plus two fixed entries for waiting on one player or on the others. Lookups go through a
 * dictionary that is rebuilt from the serialized list whenever the two counts differ.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using static Cyrevio.GameLogic.Model.CyrevioGameActionId;
using GameHub.Misc;
using UnityEngine;

namespace Cyrevio.Unity.UI.BubbleSystem
{
    [Serializable]
    [CreateAssetMenu(menuName="Cyrevio/Bubble Mapping")]
    public class BubbleMapping : ScriptableObject
    {
        [Serializable]
        public class ActionToBubbleMappingEntry
        {
            public CyrevioGameActionId actionId;
            public BubbleMappingEntry bubble;
            /// <summary>
            /// When set, the view shows this entry as Mandatory even alongside other available
            /// entries.
            /// </summary>
            public bool mandatory;
        }

        [SerializeField] private ActionToBubbleMappingEntry waitForPlayerBubble;
        [SerializeField] private ActionToBubbleMappingEntry waitForOtherPlayersBubble;
        [SerializeField] private List<ActionToBubbleMappingEntry> actionBubbles;

        private Dictionary<CyrevioGameActionId, ActionToBubbleMappingEntry> actionBubblesDict
            = new Dictionary<CyrevioGameActionId, ActionToBubbleMappingEntry>();

        /// <summary>
        /// The rebuild compares only counts, so an edit that keeps the list length leaves the
        /// dictionary as it was. A duplicate action id is logged and skipped; the counts then never
        /// match, so each later access rebuilds the dictionary and logs again.
        /// </summary>
        public Dictionary<CyrevioGameActionId, ActionToBubbleMappingEntry> ActionBubblesDict
        {
            get
            {
                if (actionBubblesDict.Count != actionBubbles.Count)
                {
                    actionBubblesDict.Clear();

                    foreach (var entry in actionBubbles)
                    {
                        if (!actionBubblesDict.ContainsKey(entry.actionId))
                            actionBubblesDict.Add(entry.actionId, entry);
                        else
                            Debug.logger.LogError("Cyrevio Bubble Mapping", "Double entry: " + entry.actionId);
                    }
                }

                return actionBubblesDict;
            }
        }

        public ActionToBubbleMappingEntry GetWaitForOtherPlayersBubble()
        {
            return waitForOtherPlayersBubble;
        }
        
        public ActionToBubbleMappingEntry GetWaitForPlayerBubble()
        {
            return waitForPlayerBubble;
        }

        /// <summary>
        /// Returns null for an unmapped id, and callers in BubbleLogic treat that as no bubble for
        /// the action.
        /// </summary>
        public ActionToBubbleMappingEntry GetBubbleForAction(CyrevioGameActionId actionId)
        {
            if (ActionBubblesDict.ContainsKey(actionId))
                return ActionBubblesDict[actionId];

            return null;
        }
    }
}

namespace Cyrevio.Unity.UI.BubbleSystem
{
    [Serializable]
    [CreateAssetMenu(menuName="Cyrevio/Bubble Mapping Entry")]
    public class BubbleMappingEntry : ScriptableObject
    {
        public string key;
        public Sprite image;
    }
}
