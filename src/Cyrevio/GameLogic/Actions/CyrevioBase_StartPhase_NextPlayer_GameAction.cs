/*
 * A system step that advances the start phase by one turn. GenerateAll always emits one action,
 * attributed to the overall active player rather than the playerId argument. IsValid accepts every
 * action, and Apply only increments Match.StartPhaseTurnNumber. Other code reads that counter
 * through Match, so this increment is the only state change.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioBase_StartPhase_NextPlayer_GameAction
    {
        #region "Class-specific properties"
        public static CommonContextId[] ValidContexts()
        {
            // The only context in which this step is generated.
            return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Base_StartPhase_NextPlayer } };
        }
        #endregion

        #region "Common properties"

        #region "Generate Action(s)"
        public static void GenerateAll( CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions )
        {
            CommonGameActionState action = CommonGameActionState.CreateCyrevioAction( CyrevioGameActionId.Base_StartPhase_NextPlayer );
            // The playerId parameter is not used; the owner is taken from Match.
            action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
            
            actions.Add( action );
        }
        #endregion

        #region "IsValid()"
        public static bool IsValid( CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null )
        {
            // Always valid, so whether this step happens depends only on the context being active.
            return true;
        }
        #endregion

        #region "Apply()"
        public static void Apply( CommonGameState gameState, CommonGameActionState actionState )
        {
            // For example, StartPhaseTurnNumber 3 becomes 4; nothing else in the state changes
            // here.
            gameState.CyrevioGameState.Match.StartPhaseTurnNumber++;
        }
        #endregion

        #region "Class-specific constraints OPTIONAL META DATA"
        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            // System play type: the step belongs to the engine, not to a player choice.
            return ActionClassDelegate.ActionPlayType.System;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // None keeps the context after the increment.
            return ActionClassDelegate.ContextExitCommands.None;
        }
        #endregion

        #endregion

    }
}
