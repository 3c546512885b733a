/*
 * Tracks a player's city improvement level per category (Science, Trade, Politics), checks whether
 * a purchase is allowed and applies it. Levels are read from the player's inventory; level 3 or
 * more unlocks a category bonus, level 4 ties into metropolis ownership, and 5 is the cap.
 * CreateBuildCost captures the current level in an action state, IsValidImprovement checks the
 * purchase, and ApplyImprovement later writes that captured level plus one back to the inventory.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Rules{
    public static class CakCityImprovementRule
    {	
		public static int BONUS_IMPROVEMENT_LEVEL = 3;
		public static int METROPOL_IMPROVEMENT_LEVEL = 4;
		public static int MAX_IMPROVEMENT_LEVEL = 5;
		
        /// <summary>
        /// Only Type and CurrentExtensionLevel are filled here; ApplyImprovement raises the level
        /// from this captured value, not from a fresh inventory read.
        /// </summary>
        public static BuyCityImprovement_GameActionState CreateBuildCost(int playerId, CyrevioGameState cyrevioGameState, CityImprovementType type)
        {
            BuyCityImprovement_GameActionState buildCosts = BuyCityImprovement_GameActionState.CreateEmpty();
            buildCosts.Type = type;
			int currentImprovmentLevel = GetCityImprovementLevel(cyrevioGameState, playerId, type);
			buildCosts.CurrentExtensionLevel = currentImprovmentLevel;
			
			
            return buildCosts;
        }

        /// <summary>
        /// A missing improvement dictionary counts as level 0 for every category.
        /// </summary>
        public static int GetCityImprovementLevel(CyrevioGameState gameState, int playerId, CityImprovementType type)
        {
            if (gameState.Player[playerId].Inventory.CityImprovements == null)
            {
                return 0;
            }
            return gameState.Player[playerId].Inventory.CityImprovements[type];
        }
        
        /// <summary>
        /// Unlike the Trade and Politics checks, this takes the common state and reads its
        /// CyrevioGameState.
        /// </summary>
        public static bool HasPlayerUnlockedScienceBonus(int playerId, Common.GameLogic.Model.CommonGameState gameState) {
            return GetCityImprovementLevel(gameState.CyrevioGameState, playerId, CityImprovementType.Science) >= BONUS_IMPROVEMENT_LEVEL;
        }
        
        public static bool HasPlayerUnlockedTradeBonus(int playerId, CyrevioGameState gameState) {
			return GetCityImprovementLevel(gameState, playerId, CityImprovementType.Trade) >= BONUS_IMPROVEMENT_LEVEL;
		}

        public static bool HasPlayerUnlockedPoliticBonus(int playerId, CyrevioGameState gameState) {
            return GetCityImprovementLevel(gameState, playerId, CityImprovementType.Politics) >= BONUS_IMPROVEMENT_LEVEL;
        }

        /// <summary>
        /// Checks run in order: the caller must be the active player, the category must be below 5,
        /// the player must own at least one city or metropolis, and then the metropolis rule
        /// applies.
        /// </summary>
        public static bool IsValidImprovement(int playerId, CyrevioGameState gameState, CityImprovementType type, int currentImprovmentLevel)
        {			
			if(gameState.Match.GetActivePlayerId(gameState) != playerId) return false;
			if (gameState.Player[playerId].Inventory.CityImprovements[type] >= MAX_IMPROVEMENT_LEVEL) return false;
			
			List<PositionedGamePiece> metro = BoardQuery.GetAllBuildingOfTypeAndPlayer(gameState, playerId, GamePieceType.Metropol);
			List<PositionedGamePiece> cities = BoardQuery.GetAllBuildingOfTypeAndPlayer(gameState, playerId, GamePieceType.City);
			// A player who owns only settlements cannot improve.
			if (cities.Count + metro.Count == 0) return false;
			
			
			// Only plain cities are passed on, so the metropolis rule can tell a player who has no
			// plain city left.
			if (!IsValidToGetMetropolImprovement(playerId, gameState, type, currentImprovmentLevel, cities)) return false;

			return true;
		}
		
		
		/// <summary>
		/// Applies only when the player has no plain city and the next level reaches 4. For
		/// example, current level 3 gives 3 + 1 = 4, so the player must be recorded in
		/// MetropolsOwner for this category. With any plain city, the check passes.
		/// </summary>
		private static bool IsValidToGetMetropolImprovement(int playerId, CyrevioGameState gameState, CityImprovementType type, int currentImprovmentLevel, List<PositionedGamePiece> cities) {
			if (cities.Count == 0 && currentImprovmentLevel + 1 >= METROPOL_IMPROVEMENT_LEVEL) {
				int checkPlayerId = -1;
				if (!gameState.MetropolsOwner.TryGetValue(type, out checkPlayerId)) {
					return false;
				}else if (checkPlayerId != playerId) {
					return false;
				}
			}
			return true;
		}
        
        /// <summary>
        /// Resources and the commodity modifier are removed before the new level is stored. The
        /// metropolis check runs after the level is written, so it sees the new level.
        /// </summary>
        public static void ApplyImprovement(int playerId, CyrevioGameState gameState, CyrevioGameActionState actionState)
        {
            Operations.InventoryOperations.RemoveResourcesForBuild(actionState.AsResourceCosts, playerId, gameState);
            Operations.CostModifyerOperations.RemoveCommodityModifyer(gameState);
            gameState.Player[playerId].Inventory.CityImprovements[actionState.AsImprovementCost.Type] = actionState.AsImprovementCost.CurrentExtensionLevel + 1;
   			
   			if (CakBuildMetropolRule.NeedToBuildMetropol(gameState, playerId, actionState.AsImprovementCost.Type)) {
				// The category is stored in the intermediate state so that a later step can place
				// the metropolis.
				gameState.IntermediateState.BuildMetropolType = actionState.AsImprovementCost.Type;
			}
        }
    }
}
