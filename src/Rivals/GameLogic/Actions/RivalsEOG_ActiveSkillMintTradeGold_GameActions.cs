/*
 * Defines three player actions for the Minting Trade Gold active skill. The enter action is
 * offered in the base action phase, while the play and cancel actions are offered only in the mint
 * skill context. All three are player actions that leave their context once applied, and each
 * GenerateAll call appends exactly one candidate. EOGActiveSkillMintRule prepares and validates
 * the enter and play candidates and applies the play. Entering and cancelling are applied through
 * the same shared active-skill rules the Large Trading Ship skill uses.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{
    /// <summary>
    /// Represents the action for cancel Minting Trade Gold active skill.
    /// </summary>
    public static class RivalsEOG_ActiveSkillMintTradeGoldCancel_GameAction
    {
        /// <summary>
        /// Cancel and play share the mint context, so both are offered together there.
        /// </summary>
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOG_ActiveSkillMint) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            // No parameters are set; the cancel needs only its id and player.
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOG_ActiveSkillMintTradeGoldCancel);
            action.PlayerId = playerID;
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Only checks that the acting player is active; nothing mint-specific is validated.
            return BaseSharedRules.IsValidPlayerIsActive(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // Clears the player's last selected active skill card; action.PlayerId.Value is read,
            // so the id set in GenerateAll must be present.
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
    /// Represents the action for enter Minting Trade Gold active skill.
    /// </summary>
    public static class RivalsEOG_ActiveSkillMintTradeGoldEnter_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            // Entering is offered from the base action phase, not from the mint context.
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOG_ActiveSkillMintTradeGoldEnter);
            action.PlayerId = playerID;
            // The mint rule prepares the action state before the candidate is added, so
            // IsValidEnter sees the prepared data.
            EOGActiveSkillMintRule.SetupActionEnter(gameState.RivalsGameState, action.RivalsGameActionState, playerID);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return EOGActiveSkillMintRule.IsValidEnter(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // Applying the enter is generic; only its setup and validation are specific to
            // minting.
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
    /// Represents the action for playing Minting Trade Gold active skill.
    /// </summary>
    public static class RivalsEOG_ActiveSkillMintTradeGold_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOG_ActiveSkillMint) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOG_ActiveSkillMintTradeGold);
            action.PlayerId = playerID;
            // The mint rule fills the play parameters before the candidate is offered.
            EOGActiveSkillMintRule.SetupActionPlay(gameState.RivalsGameState, action.RivalsGameActionState, playerID);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return EOGActiveSkillMintRule.IsValidPlay(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // The whole CommonGameState goes to ApplyPlay, not only its Rivals part as with enter
            // and cancel.
            EOGActiveSkillMintRule.ApplyPlay(gameState, action.RivalsGameActionState, action.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // Like the other two classes, this player action leaves the mint context after being
            // applied.
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
