/*
 * Handles playing the Diplomat progress card. GenerateAll emits an action only while the progress
 * card being played is a Diplomat and the player is the active player. The candidate state is
 * built entirely by CakProgressCardDiplomatRule. IsValid and Apply delegate to the same rule
 * class, and Apply then clears ProgressCardState, ending the card play. All members are static
 * even though the class itself is not.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
    public class CyrevioCakSf_PlayProgressCard_Diplomat_GameAction
    {
        #region "Class-specific properties"
        public static CommonContextId[] ValidContexts()
        {
            // Generated in the shared progress-card context; the card-type check below narrows it
            // to the Diplomat.
            return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Cak_PlayProgressCard } };
        }
        #endregion

        #region "Common properties"

        #region "Generate Action(s)"
        public static void GenerateAll( CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions )
        {
            // Both conditions must hold. The chain dereferences ProgressCardState,
            // PlayedProgressCard and AsProgressCard, so all three must be non-null whenever this
            // runs.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Diplomat &&
                gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) == playerId)
            {
                CommonGameActionState action = CommonGameActionState.CreateCyrevioAction( CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat );
                action.PlayerId = playerId;

                // The rule returns the complete candidate state, instead of an empty one filled
                // here as in the build actions.
                action.CyrevioGameActionState.AsCandidates = Cyrevio.GameLogic.Rules.CakProgressCardDiplomatRule.GenerateActionState(gameState.CyrevioGameState, playerId);
                // Tags the action with the card type it came from.
                action.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Diplomat;

                actions.Add( action );
            }
        }
        #endregion

        #region "IsValid()"
        public static bool IsValid( CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null )
        {
            // validationBeforeApply is forwarded, so the rule can check differently before Apply.
            return Cyrevio.GameLogic.Rules.CakProgressCardDiplomatRule.IsValid(gameState.CyrevioGameState, actionState, validationBeforeApply);
        }
        #endregion

        #region "Apply()"
        public static void Apply( CommonGameState gameState, CommonGameActionState actionState )
        {
            // Only the selected position reaches the rule; the acting player is not passed.
            Cyrevio.GameLogic.Rules.CakProgressCardDiplomatRule.ApplyCakSf(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition);
            // Clearing ProgressCardState ends the card play after the rule has run.
            gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
        }
        #endregion

        #region "Class-specific constraints OPTIONAL META DATA"
        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
        #endregion

        #endregion

    }
}
