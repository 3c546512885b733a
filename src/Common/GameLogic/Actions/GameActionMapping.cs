/*
 * Holds a static table from CommonActionId values to ActionClassDelegate entries, built during
 * type initialization.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;

namespace Common.GameLogic.Actions {
    public static partial class GameActionMapping {
        /// <summary>
        /// The field is not readonly, so assigning it swaps the table for every caller.
        /// </summary>
        public static Dictionary<CommonActionId, ActionClassDelegate> Mappings = GenerateActionClassDelegates();
    }
}
