/*
 * Creates the build-card state for a road and decides whether a player may build one. The player
 * must be the active player, the road definition must be playable according to
 * BaseBuildHandCardRule, and the road build stack must still hold a card.
 */
namespace Rivals.GameLogic.Rules
{
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;

    public static class BaseBuildRoadRule
    {
        public static BaseBuildCard CreateCardState()
        {
            var state = BaseBuildCard.CreateEmpty();
            state.CardDefinition = ThemeCardDefinition.CreateCard(RivalsCardIds.Road, RivalsThemeSetTypes.BasicBuildSet);

            return state;
        }

        public static bool IsValid(CommonGameState commonGameState, RivalsGameActionState actionState, int playerID, bool validationBeforeApply)
        {
            var gameState = commonGameState.RivalsGameState;
            if (gameState.MatchState.GetActivePlayerId(gameState) != playerID)
            {
                return false;
            }

            var roadDefinition = CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(RivalsCardIds.Road);
            if (!BaseBuildHandCardRule.IsCardDefinitionPlayable(roadDefinition, commonGameState, playerID))
            {
                return false;
            }

            // An empty road stack blocks the build, even when the player could otherwise pay for
            // it.
            if (gameState.BuildStacks[StackType.RoadStack].Cards.Count <= 0)
            {
                return false;
            }

            // validation with rules
            if (validationBeforeApply)
            {
                // Right before apply, the result also depends on the PlayCard flag of the action's
                // BuildCard.
                return actionState.BuildCard.PlayCard;
            }

            return true;
        }
    }
}
