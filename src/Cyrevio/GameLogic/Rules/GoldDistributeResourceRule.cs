/*
 * Gives one extra gold-field choice for the tile stored in LastPlacedPathPiece and applies the
 * choice through GoldfieldRule. Apply then clears LastPlacedPathPiece, so CreateState must run
 * while that field is still set.
 */
namespace Cyrevio.GameLogic.Rules
{
    using Model;

    public static class GoldDistributeResourceRule
    {
        public static GoldfieldChooseResources_GameActionState CreateState(CyrevioGameState gameState)
        {
            var returnState = GoldfieldChooseResources_GameActionState.CreateEmpty();
            var resources = ResourcesToChoose_GameActionState.CreateEmpty();
            resources.ResourcesToChoose = 1;  // On gold distribution we select an extra resource.
            returnState.GoldFields.Add(gameState.IntermediateState.LastPlacedPathPiece.Position, resources);

            return returnState;
        }

        /// <summary>
        /// Adds the chosen resources through GoldfieldRule.Apply before clearing the stored piece.
        /// </summary>
        public static void Apply(CyrevioGameState gameState, Common.GameLogic.Model.CommonGameActionState actionState)
        {
            GoldfieldRule.Apply(gameState, actionState);
            gameState.IntermediateState.LastPlacedPathPiece = null;
        }
    }
}
