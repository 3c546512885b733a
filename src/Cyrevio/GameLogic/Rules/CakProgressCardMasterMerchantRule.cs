/*
 * Builds the action state for a progress card that lets a player take resources from opponents.
 * The state lists opponents who hold any resources and, under either expansion ruleset checked,
 * have strictly more victory points than the player. AbleToPlayCard rebuilds that state to see
 * whether anyone qualifies. Apply expects SelectedPlayer and ChosenResources to have been filled
 * in beforehand.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules
{
	public class CakProgressCardMasterMerchantRule
	{
		public CakProgressCardMasterMerchantRule()
		{
		}

		public static ProgressCardMasterMerchant_GameActionState CreateActionState(CommonGameState gameState, int playerId)
		{
			var state = ProgressCardMasterMerchant_GameActionState.CreateEmpty();

			// The player picks a fixed total of two resources.
			state.ResourcesToChoose = 2;

			//determine the victoryPoints of the player
			int playerVictoryPoints = 0;
			var ruleId = Utilities.CyrevioGameUtils.GetRuleId(gameState.CyrevioGameState);
			if (Utilities.CyrevioGameUtils.IsCakExpansion(ruleId))
			{
				playerVictoryPoints = CakVictoryPointsRule.GetTotalVictoryPoints(playerId, gameState.CyrevioGameState);
			}
			else if (Utilities.CyrevioGameUtils.IsSeafarerOrCakSfExpansion(ruleId))
			{
				playerVictoryPoints = CakSfVictoryPointsRule.GetTotalVictoryPoints(playerId, gameState.CyrevioGameState);
			}

			//search player who can give res
			foreach (var elm in gameState.CommonPlayerStates)
			{
				if (elm.Id == playerId)
				{
					continue;
				}

				// Ties are excluded. If the player has 5 points, an opponent at 5 is skipped and
				// one at 6 is kept.
				bool excludePlayerCak = Utilities.CyrevioGameUtils.IsCakExpansion(ruleId) &&
					!(CakVictoryPointsRule.GetTotalVictoryPoints(elm.Id, gameState.CyrevioGameState) > playerVictoryPoints);

				bool excludePlayerCakSf = Utilities.CyrevioGameUtils.IsSeafarerOrCakSfExpansion(ruleId)
					&& !(CakSfVictoryPointsRule.GetTotalVictoryPoints(elm.Id, gameState.CyrevioGameState) > playerVictoryPoints);

				if (excludePlayerCak || excludePlayerCakSf)
				{
					continue;
				}

				CardBundleModel res = gameState.CyrevioGameState.Player[elm.Id].Inventory.Resources;

				// Opponents with empty hands are skipped, so every listed player can give
				// something.
				if (res.GetTotalAmount() == 0)
				{
					continue;
				}

				state.PlayersList.Add(elm.Id);
				state.PlayersResources.Add(elm.Id, res);
			}

			return state;
		}

		public static bool AbleToPlayCard(CommonGameState gameState, int playerId)
		{
			ProgressCardMasterMerchant_GameActionState actionState = CreateActionState(gameState, playerId);
			// An empty list means no opponent qualifies, so the card cannot be played.
			if (actionState.PlayersList.Count == 0)
			{
				return false;
			}
			return true;
		}

		public static bool IsValid(CyrevioGameState gameState, int playerId, CyrevioGameActionState actionState)
		{
			if (gameState.Match.GetActivePlayerId(gameState) != playerId)
			{
				return false;
			}

			// The candidate list in the passed state is trusted as is and is not rebuilt here.
			if (actionState.AsMasterMerchant.PlayersList.Count == 0)
			{
				return false;
			}

			return true;
		}

		public static void Apply(CyrevioGameState gameState, ProgressCardMasterMerchant_GameActionState master, int playerId)
		{
			// Subtracts the chosen bundle from the selected player and adds the same bundle to the
			// playing player. The selection is not checked here.
			CardBundleModel from = gameState.Player[master.SelectedPlayer].Inventory.Resources;
			from.Sub(master.ChosenResources);

			CardBundleModel to = gameState.Player[playerId].Inventory.Resources;
			to.Add(master.ChosenResources);
		}
	}
}
