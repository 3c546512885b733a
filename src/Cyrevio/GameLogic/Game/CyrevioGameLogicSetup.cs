/*
 * Prepares a new game from a given state. The returned state comes from gameState.Copy(), gets a
 * Start context and is then filled from the rule definitions for its rule id. Build costs, card
 * stacks and the starting inventory are taken as copies from the loaded rules.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;

using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Game
{
    public static class CyrevioGameLogicSetup
    {
        public static CommonGameState SetupNewGame(CommonGameState gameState)
        {
            CommonGameState copiedGameState = gameState.Copy();

            //... first create a StartContext.

            CommonContextId startContextId = CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Start);
            ActionContext.CreateNextContext(startContextId, copiedGameState);

            UpdateFromGameRuleDefinition(copiedGameState.CyrevioGameState);

            return copiedGameState;
        }

        /// <summary>
        /// Reads rule-table entries keyed by the state's rule id, so StaticState.RuleId must
        /// already be set when this runs.
        /// </summary>
        private static void UpdateFromGameRuleDefinition(CyrevioGameState gameState)
        {
            CyrevioGameRules availableRules = CyrevioGameRulesSerializer.LoadFromGame();
            CyrevioGameRuleId ruleId = gameState.StaticState.RuleId;

            gameState.StaticState.BuildCosts = availableRules.BuildCosts[ruleId].Copy();
            gameState.DevCardStack = availableRules.DevCardStack[ruleId].Copy();
            gameState.ProgressCardStacks = availableRules.ProgressCardStacks[ruleId].Copy();
            gameState.StaticState.InitialPlayerInventory = CreateInitialPlayerInventory(availableRules.InitialGamePieces[ruleId],
                availableRules.InitialResources[ruleId], availableRules.InitialDevCards[ruleId], availableRules.InitialCityImprovements[ruleId]);
        }

        /// <summary>
        /// Builds one game piece per count, so an entry of City with value 4 adds four city pieces.
        /// Each development card definition becomes its own GameCard of type DevelopmentCard.
        /// </summary>
        private static PlayerInventoryState CreateInitialPlayerInventory(Dictionary<GamePieceType, int> gamePieces,
            CardBundleModel resources, DevelopmentCardDefinition devCards, Dictionary<CityImprovementType, int> cityImprovements)
        {
            PlayerInventoryState playerInventory = PlayerInventoryState.CreateEmpty();
            foreach (var gamePiece in gamePieces)
            {
                for (int i = 0; i < gamePiece.Value; i++)
                {
                    playerInventory.GamePieces.Add(GamePieceFactory.CreateFromType(gamePiece.Key));
                }
            }
            playerInventory.Resources = resources.Copy();
            foreach (var card in devCards.Cards)
            {
                GameCard newCard = GameCard.CreateEmpty();
                newCard.AsDevelopmentCard = card;
                newCard.Type = GameCardType.DevelopmentCard;
                playerInventory.Cards.Add(newCard);
            }
            if (playerInventory.CityImprovements == null)
            {
                playerInventory.CityImprovements = new Dictionary<CityImprovementType, int>();
            }
            // cityImprovements must hold every CityImprovementType, since its indexer throws on a
            // missing key. The inventory dictionary must not already contain any of them, since
            // Add throws on a duplicate.
            foreach (CityImprovementType improvementType in System.Enum.GetValues(typeof(CityImprovementType)))
            {
                playerInventory.CityImprovements.Add(improvementType, cityImprovements[improvementType]);
            }
            return playerInventory;
        }
    }
}
