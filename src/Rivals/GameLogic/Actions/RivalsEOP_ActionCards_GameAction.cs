/*
 * Wraps several action cards as game actions that the engine can list, check and apply, and every
 * class exposes the same static members: allowed contexts, a generator, a validator, an apply
 * step, a play type and an exit command. Benjamin is a single action offered in the base action
 * phase and handled wholly by its own rule. Doctor, Guido, Gustav, Mineral Mining and Three Field
 * System each come as a pair. The Enter action is offered in the action phase and applied by the
 * shared simple-card enter rule. The play action is offered only in the card's own context, is
 * prepared by the card's rule, and points at the hand card stored in the intermediate state. Every
 * class is a player action that leaves its context after it is applied.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
    /// <summary>
    /// Unlike the pairs below, Benjamin has no separate Enter step: one action, offered in the
    /// action phase, is set up, checked and applied by EOPActionCardBenjaminRule alone.
    /// </summary>
    public static class RivalsEOP_ActionCardBenjamin_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            // The base action phase is the only context listed for this action.
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            // The new action is tagged with Benjamin's id, which is the id the engine will see in
            // later validation and apply calls.
            CommonGameActionState actionState = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOP_ActionCardBenjamin);

            // Apply later reads PlayerId.Value, so every candidate must carry the player before it
            // is offered.
            actionState.PlayerId = playerID;

            // The rule receives the state, the action and the player, and it prepares the action
            // before it is appended; no hand card index is copied in afterwards here.
            EOPActionCardBenjaminRule.Setup(gameState, actionState, playerID);

            // Exactly one candidate is appended per call, and existing entries in the caller's
            // list are left untouched.
            actions.Add(actionState);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            // The check takes the action first and then the state, which is the reverse of the
            // argument order used by Apply.
            return EOPActionCardBenjaminRule.IsValid(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // Only the Rivals-specific part of the action and the player id are passed on; the
            // rest of the action is not read here.
            EOPActionCardBenjaminRule.Apply(gameState, action.RivalsGameActionState, action.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            // Player means the action is chosen by a player, and every class in this file returns
            // the same value.
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // After this action is applied, the current context is left; all classes here return
            // this same command.
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }


    /// <summary>
    /// This is the first half of the Doctor pair: entering the card from the base action phase.
    /// </summary>
    public class RivalsEOP_ActionCardDoctorEnter_GameAction
    {
        /// <summary>
        /// The class holds no state, and every other member is static.
        /// </summary>
        public RivalsEOP_ActionCardDoctorEnter_GameAction()
        {
        }

        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            // The Enter action carries only its id and the player; no setup runs and no hand card
            // is attached at generation.
            CommonGameActionState actionState =
                CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOP_ActionCardDoctorEnter);

            actionState.PlayerId = playerID;

            actions.Add(actionState);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            // Whether the Doctor may be entered is decided by the Doctor rule's enter check, which
            // is separate from its play check.
            return EOPActionCardDoctorRule.IsValidDoctorEnter(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // Applying the Enter step is not Doctor-specific: the same shared rule applies every
            // Enter action in this file.
            BaseSharedRules.ApplySimpleActionCardEnter(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
    /// This is the second half of the Doctor pair: the play step, which is offered only inside the
    /// Doctor's own context.
    /// </summary>
    public class RivalsEOP_ActionCardDoctor_GameAction
    {
        public RivalsEOP_ActionCardDoctor_GameAction()
        {
        }

        public static CommonContextId[] ValidContexts()
        {
            // This action is listed under the Doctor's own context, not the base action phase in
            // which the Enter action is offered.
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOP_ActionCardDoctor) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            CommonGameActionState actionState = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOP_ActionCardDoctor);

            actionState.PlayerId = playerID;

            // The Doctor rule prepares the play action for this player before the hand card index
            // is filled in.
            EOPActionCardDoctorRule.SetupDoctorAction(gameState, actionState, playerID);

            // The index comes from the build card hand index kept in the intermediate state, and
            // because it is assigned after setup, this is the value the action carries even if
            // setup wrote the field.
            actionState.RivalsGameActionState.HandCardIndex = gameState.RivalsGameState.IntermediateState.BuildCardHandIndex;

            actions.Add(actionState);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            // The play check is a different method from the Enter check, so each step is validated
            // on its own terms.
            return EOPActionCardDoctorRule.IsValidDoctorPlay(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // Unlike the Enter step, the play step is applied by the Doctor rule itself rather
            // than by the shared enter rule.
            EOPActionCardDoctorRule.ApplyDoctorPlay(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
    /// This is the first half of the Guido pair, offered in the base action phase.
    /// </summary>
    public class RivalsEOP_ActionCardGuidoEnter_GameAction
    {
        public RivalsEOP_ActionCardGuidoEnter_GameAction()
        {
        }

        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            // As with the other Enter actions, only the id and the player are set, and there is no
            // setup call.
            CommonGameActionState actionState =
                CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOP_ActionCardGuidoEnter);

            actionState.PlayerId = playerID;
            
            actions.Add(actionState);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            // The enter check lives in the rule shared by Guido and Gustav, but each card has its
            // own method.
            return EOPActionCardGuidoAndGustavRule.IsValidGuidoEnter(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // The Enter step is applied by the shared simple-card enter rule, the same one the
            // Doctor, Gustav and other Enter actions use.
            BaseSharedRules.ApplySimpleActionCardEnter(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
    /// This is the second half of the Guido pair: the play step inside Guido's own context.
    /// </summary>
    public class RivalsEOP_ActionCardGuido_GameAction
    {
        public RivalsEOP_ActionCardGuido_GameAction()
        {
        }

        public static CommonContextId[] ValidContexts()
        {
            // This action is listed only under Guido's own context.
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOP_ActionCardGuido) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            CommonGameActionState actionState = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOP_ActionCardGuido);

            actionState.PlayerId = playerID;

            // The setup is the same call that Gustav's play action makes; the two differ only in
            // id, context, validation and apply.
            EOPActionCardGuidoAndGustavRule.SetupGuidoAndGustavAction(gameState, actionState, playerID);

            // The hand card index is taken from the intermediate state after setup, so this
            // assignment is the one that stays on the action.
            actionState.RivalsGameActionState.HandCardIndex = gameState.RivalsGameState.IntermediateState.BuildCardHandIndex;

            actions.Add(actionState);
        }


        public static bool IsValid(CommonGameState commonGameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            // The parameter name differs from the other classes, but it plays the same role as
            // gameState.
            return EOPActionCardGuidoAndGustavRule.IsValidGuidoPlay(action, commonGameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState commonGameState, CommonGameActionState action)
        {
            // This is Guido-specific application from the shared Guido/Gustav rule, and it reads
            // the player through PlayerId.Value.
            EOPActionCardGuidoAndGustavRule.ApplyGuidoPlay(commonGameState, action.RivalsGameActionState, action.PlayerId.Value);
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
    /// This is the first half of the Gustav pair, offered in the base action phase.
    /// </summary>
    public class RivalsEOP_ActionCardGustavEnter_GameAction
    {
        public RivalsEOP_ActionCardGustavEnter_GameAction()
        {
        }

        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            // The Gustav Enter action is built bare, with just its id and the player.
            CommonGameActionState actionState =
                CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOP_ActionCardGustavEnter);

            actionState.PlayerId = playerID;

            actions.Add(actionState);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            // Gustav has its own enter check within the rule shared with Guido.
            return EOPActionCardGuidoAndGustavRule.IsValidGustavEnter(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // The Enter step is applied by the same shared rule used by every Enter action here.
            BaseSharedRules.ApplySimpleActionCardEnter(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
    /// This is the second half of the Gustav pair: the play step inside Gustav's own context.
    /// </summary>
    public class RivalsEOP_ActionCardGustav_GameAction
    {
        public RivalsEOP_ActionCardGustav_GameAction()
        {
        }

        public static CommonContextId[] ValidContexts()
        {
            // This action is listed only under Gustav's own context, which is separate from
            // Guido's.
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOP_ActionCardGustav) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            CommonGameActionState actionState = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOP_ActionCardGustav);

            actionState.PlayerId = playerID;

            // Setup is shared with Guido, so a change to that method affects both cards' play
            // actions.
            EOPActionCardGuidoAndGustavRule.SetupGuidoAndGustavAction(gameState, actionState, playerID);

            // The stored build card hand index overwrites the field after setup, whatever setup
            // left there.
            actionState.RivalsGameActionState.HandCardIndex = gameState.RivalsGameState.IntermediateState.BuildCardHandIndex;

            actions.Add(actionState);
        }


        public static bool IsValid(CommonGameState commonGameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            // Validation goes to the Gustav play check, not the Guido one, even though both sit in
            // the same rule.
            return EOPActionCardGuidoAndGustavRule.IsValidGustavPlay(action, commonGameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState commonGameState, CommonGameActionState action)
        {
            // This is Gustav-specific application, which runs only after the engine has this
            // action's id and context.
            EOPActionCardGuidoAndGustavRule.ApplyGustavPlay(commonGameState, action.RivalsGameActionState, action.PlayerId.Value);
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
    /// This is the first half of the Mineral Mining pair, offered in the base action phase.
    /// </summary>
    public class RivalsEOP_ActionCardMineralMiningEnter_GameAction
    {
        public RivalsEOP_ActionCardMineralMiningEnter_GameAction()
        {
        }

        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            // No setup runs for the Enter action, so the candidate holds only its id and the
            // player.
            CommonGameActionState actionState =
                CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOP_ActionCardMineralMiningEnter);

            actionState.PlayerId = playerID;

            actions.Add(actionState);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            // The Mineral Mining rule's enter check decides whether this candidate is allowed.
            return EOPActionCardMineralMiningRule.IsValidMineralMiningEnter(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // The Enter step is applied by the shared simple-card enter rule, as for the other
            // Enter actions.
            BaseSharedRules.ApplySimpleActionCardEnter(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
    /// This is the second half of the Mineral Mining pair: the play step inside its own context.
    /// </summary>
    public class RivalsEOP_ActionCardMineralMining_GameAction
    {
        public RivalsEOP_ActionCardMineralMining_GameAction()
        {
        }

        public static CommonContextId[] ValidContexts()
        {
            // This action is listed only under the Mineral Mining context.
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOP_ActionCardMineralMining) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            CommonGameActionState actionState = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOP_ActionCardMineralMining);

            actionState.PlayerId = playerID;

            // The card rule prepares the play action for this player before the hand index is
            // attached.
            EOPActionCardMineralMiningRule.SetupMineralMiningAction(gameState, actionState, playerID);

            // The hand card index is copied from the intermediate state last, so it is the value
            // the action keeps.
            actionState.RivalsGameActionState.HandCardIndex = gameState.RivalsGameState.IntermediateState.BuildCardHandIndex;

            actions.Add(actionState);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            return EOPActionCardMineralMiningRule.IsValidMineralMiningPlay(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // The play is applied by the Mineral Mining rule rather than the shared enter rule.
            EOPActionCardMineralMiningRule.ApplyMineralMiningPlay(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
    /// This is the first half of the Three Field System pair, offered in the base action phase.
    /// </summary>
    public class RivalsEOP_ActionCardThreeFieldSystemEnter_GameAction
    {
        public RivalsEOP_ActionCardThreeFieldSystemEnter_GameAction()
        {
        }

        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            // The candidate carries only the id and the player; no card-specific setup runs here.
            CommonGameActionState actionState =
                CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOP_ActionCardThreeFieldSystemEnter);

            actionState.PlayerId = playerID;

            actions.Add(actionState);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            // Entry is gated by the Three Field System rule's enter check.
            return EOPActionCardThreeFieldSystemRule.IsValidThreeFieldSystemEnter(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // The shared simple-card enter rule applies this step, exactly as it does for the
            // other Enter actions.
            BaseSharedRules.ApplySimpleActionCardEnter(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
    /// This is the second half of the Three Field System pair: the play step inside its own
    /// context.
    /// </summary>
    public class RivalsEOP_ActionCardThreeFieldSystem_GameAction
    {
        public RivalsEOP_ActionCardThreeFieldSystem_GameAction()
        {
        }

        public static CommonContextId[] ValidContexts()
        {
            // This action is listed only under the Three Field System context.
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOP_ActionCardThreeFieldSystem) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            CommonGameActionState
                actionState = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOP_ActionCardThreeFieldSystem);

            actionState.PlayerId = playerID;

            // The card rule prepares the play action before the hand card index is filled in.
            EOPActionCardThreeFieldSystemRule.SetupThreeFieldSystemAction(gameState, actionState, playerID);

            // As with the other play actions, the stored build card hand index is assigned after
            // setup and so takes effect.
            actionState.RivalsGameActionState.HandCardIndex = gameState.RivalsGameState.IntermediateState.BuildCardHandIndex;

            actions.Add(actionState);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            // The play check is distinct from the Three Field System enter check.
            return EOPActionCardThreeFieldSystemRule.IsValidThreeFieldSystemPlay(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // The play is applied by the Three Field System rule, which receives the Rivals part
            // of the action and the player.
            EOPActionCardThreeFieldSystemRule.ApplyThreeFieldSystemPlay(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
