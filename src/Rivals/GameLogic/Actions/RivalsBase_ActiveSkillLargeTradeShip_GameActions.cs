/*
 * Defines three player actions for the Large Trading Ship active skill. The enter action is
 * offered in the base action phase, while the play and cancel actions are offered only in the
 * skill's own context. Each class exposes the same static members: contexts, candidate generation,
 * validation, application, play type and exit command. Every one of them leaves its context after
 * the action. Generation builds one candidate per call and appends it to the caller's list, and
 * BaseActiveSkillLargeTradeShipRule pre-fills the enter and play candidates before they are added.
 * Entering and cancelling go through the shared active-skill rules, while playing goes through the
 * skill's own rule with the whole game state.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{
    /// <summary>
    /// Represents the action for cancel Large Trading Ship active skill.
    /// </summary>
    public static class RivalsBase_ActiveSkillLargeTradeShipCancel_GameAction
    {
        /// <summary>
        /// Cancel shares its only context with the play action, so both are candidates at the same
        /// point.
        /// </summary>
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActiveSkillLargeTradingShip) };
        }

        /// <summary>
        /// Builds a single cancel candidate with no extra parameters; the list is only appended to.
        /// </summary>
        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_ActiveSkillLargeTradeShipCancel);
            action.PlayerId = playerID;
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Only requires that the acting player is active; nothing skill-specific is checked
            // before cancelling.
            return BaseSharedRules.IsValidPlayerIsActive(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // Undoes the selection by resetting this player's last selected active skill card;
            // action.PlayerId.Value is read here, so the id set in GenerateAll must be present.
            BaseActiveSkillCommonRule.ApplyResetLastSelectedActiveSkillCard(gameState.RivalsGameState, action.RivalsGameActionState, action.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }

    
    /// <summary>
    /// Represents the action for enter Large Trading Ship active skill.
    /// </summary>
    public static class RivalsBase_ActiveSkillLargeTradeShipEnter_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            // Enter is offered during the base action phase, unlike the play and cancel actions.
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_ActiveSkillLargeTradeShipEnter);
            action.PlayerId = playerID;
            // Setup runs before the candidate is added, so whatever the rule stores on the action
            // state is already there when IsValidEnter checks it.
            BaseActiveSkillLargeTradeShipRule.SetupActionEnter(gameState.RivalsGameState, action.RivalsGameActionState, playerID);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return BaseActiveSkillLargeTradeShipRule.IsValidEnter(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // Entering uses the shared active-skill rule; the Large Trading Ship rule is involved
            // here only in setup and validation.
            BaseActiveSkillCommonRule.ApplyEnterActiveCardSkill(gameState.RivalsGameState, action.RivalsGameActionState, action.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }


    /// <summary>
    /// Represents the action for play Large Trading Ship active skill.
    /// </summary>
    public static class RivalsBase_ActiveSkillLargeTradeShip_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            // Same context as the cancel action.
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActiveSkillLargeTradingShip) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_ActiveSkillLargeTradeShip);
            action.PlayerId = playerID;
            // The rule fills the play parameters on the action state before the candidate joins
            // the list.
            BaseActiveSkillLargeTradeShipRule.SetupActionPlay(gameState.RivalsGameState, action.RivalsGameActionState, playerID);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return BaseActiveSkillLargeTradeShipRule.IsValidPlay(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // Unlike enter and cancel, this passes the whole CommonGameState rather than only its
            // Rivals part.
            BaseActiveSkillLargeTradeShipRule.ApplyPlay(gameState, action.RivalsGameActionState, action.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
