/*
 * Creates the build-card state for a city and decides whether the active player may build one. The
 * City definition must pass the same playability check used for hand cards, and the city build
 * stack must not be empty.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using UnityEngine;

namespace Rivals.GameLogic.Rules
{
    public class BaseBuildCityRule
    {
        /// <summary>
        /// Wraps an empty BaseBuildCard around the City definition from the basic build set.
        /// </summary>
        public static BaseBuildCard CreateCardState()
        {
            BaseBuildCard baseBuildCard = BaseBuildCard.CreateEmpty();
            baseBuildCard.CardDefinition = ThemeCardDefinition.CreateCard(RivalsCardIds.City, RivalsThemeSetTypes.BasicBuildSet);
            return baseBuildCard;
        }

        public static bool IsValid(CommonGameState commonGameState, RivalsGameActionState actionState, int playerID, bool validationBeforeApply)
        {
            RivalsGameState gameState = commonGameState.RivalsGameState;
            
            if (gameState.MatchState.GetActivePlayerId(gameState) != playerID)
            {
                return false;
            }
            RivalsGameCardDefinition cardDef = CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(RivalsCardIds.City);
            if (!BaseBuildHandCardRule.IsCardDefinitionPlayable(cardDef, commonGameState, playerID))
            {
                return false;
            }

            // An empty city stack blocks the build even when the player can afford it.
            if(gameState.BuildStacks[StackType.CityStack].Cards.Count <= 0)
            {
                return false;
            }

            // In the pre-apply pass, the player's own PlayCard choice decides the result.
            if (validationBeforeApply)
            {
                return actionState.BuildCard.PlayCard;
            }
            return true;
        }
    }
}
