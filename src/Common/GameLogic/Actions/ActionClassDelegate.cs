/*
 * Bundles the six callbacks that describe one kind of game action into one object. They say which
 * contexts the action belongs to, how to list every candidate for a player, how to check one, how
 * to apply it, how it is played and what happens to the current context afterwards. The
 * constructor only stores the delegates it is given, so any of them may be null and callers must
 * allow for that.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;

namespace Common.GameLogic.Actions
{
    public sealed class ActionClassDelegate
    {
        public enum ContextExitCommands
        {
            None,
            LeaveContextAfterAction,
            EndGame,
        }

        public enum ActionPlayType
        {
            System,

            /// <summary>
            /// Action is played when the game enters a specific state 
            /// </summary>
            Automatically,
            /// <summary>
            /// Action is played by players (a player chooses between serveral actions)
            /// </summary>
            Player
        }

        public delegate CommonContextId[] ValidContextsDelegate();
        /// <summary>
        /// The list is passed by ref, so an implementation can add to the caller's list or replace
        /// it with a new one.
        /// </summary>
        public delegate void GenerateAllDelegate(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions);
        /// <summary>
        /// Hints is optional and defaults to null, so implementations must cope with no collection
        /// being supplied.
        /// </summary>
        public delegate bool IsValidDelegate(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null);
        public delegate void ApplyDelegate(CommonGameState gameState, CommonGameActionState actionState);
        public delegate ActionPlayType PlayTypeDelegate();
        public delegate ContextExitCommands ContextCommandOnExitDelegate();
        
        public ValidContextsDelegate ValidContexts;
        public GenerateAllDelegate GenerateAll;
        public IsValidDelegate IsValid;
        public ApplyDelegate Apply;
        public PlayTypeDelegate PlayType;
        public ContextCommandOnExitDelegate ContextCommandOnExit;
        
        public ActionClassDelegate(ValidContextsDelegate ValidContexts, GenerateAllDelegate generateAll, IsValidDelegate isValid, ApplyDelegate apply, PlayTypeDelegate playType, ContextCommandOnExitDelegate getExecutionType)
        {
            this.ValidContexts = ValidContexts;
            GenerateAll = generateAll;
            IsValid = isValid;
            Apply = apply;
            PlayType = playType;
            // The constructor parameter named getExecutionType is what fills ContextCommandOnExit.
            ContextCommandOnExit = getExecutionType;
        }
    }
}
