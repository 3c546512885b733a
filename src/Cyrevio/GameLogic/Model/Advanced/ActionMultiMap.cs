/*
 * Groups actions by their Cyrevio action id, keeping every action that shares an id in one list in
 * insertion order. Lookups return the first action for an id, null or false when the id is absent,
 * or the whole list.
 */
using System.Collections.Generic;
using System.Linq;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Model.Advanced
{

    public class ActionMultiMap : Dictionary<CyrevioGameActionId, List<CommonGameActionState>>
    {
        public ActionMultiMap()
        {
        }

        /// <summary>
        /// Returns the first action of whichever entry the dictionary enumerates first, so the
        /// result is only predictable when the map holds one id.
        /// </summary>
        public CommonGameActionState GetSingle()
        {
            if (Count > 0 && this.First().Value.Count > 0)
            {
                return this.First().Value.First();
            }
            return null;
        }

        public bool TryGetFirst(CyrevioGameActionId actionId, out CommonGameActionState action)
        {
            List<CommonGameActionState> actions;
            if (this.TryGetValue(actionId, out actions) && actions.Count > 0)
            {
                action = actions.First();
                return true;
            }
            action = null;
            return false;
        }

        public CommonGameActionState GetFirst(CyrevioGameActionId actionId)
        {
            List<CommonGameActionState> actions;
            if (this.TryGetValue(actionId, out actions) && actions.Count > 0)
            {
                return actions.First();
            }
            return null;
        }

        /// <summary>
        /// Returns the stored list itself, so changes to it change the map. A missing id gets a new
        /// empty list that is not stored.
        /// </summary>
        public List<CommonGameActionState> GetAll(CyrevioGameActionId actionId)
        {
            List<CommonGameActionState> actions;
            if (this.TryGetValue(actionId, out actions))
            {
                return actions;
            }
            return new List<CommonGameActionState>();
        }

        /// <summary>
        /// Creates the list on first use of an id. This overload sits beside Dictionary.Add(key,
        /// list), which still throws for a key that already exists.
        /// </summary>
        public void Add(CyrevioGameActionId actionId, CommonGameActionState action)
        {
            List<CommonGameActionState> actions;
            if (!this.TryGetValue(actionId, out actions))
            {
                actions = new List<CommonGameActionState>();
                this[actionId] = actions;
            }
            actions.Add(action);
        }
    }
}
