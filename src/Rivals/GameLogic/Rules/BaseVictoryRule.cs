using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	public class BaseVictoryRule
	{
		/// Check victory conditions. In case one player has enough victory points, before the game would actually end, an additional addition round is need, 
		/// but this rule is also evaluated during additional addition round until other player made his turn.
		public static void ApplyCheckVictoryConditions(RivalsGameState gameState, RivalsGameActionState action)
		{
			// Checks the first player, then the second. The loop stops at the first player who
			// reaches the requirement, so if both reach it the lower index is recorded.
			// VictoriousPlayer is left untouched when neither does.
			for (int i = (int)Common.GameLogic.Actions.CPlayerIndices.firstPlayer; i <= (int)Common.GameLogic.Actions.CPlayerIndices.secondPlayer; i++)
			{
				RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(i);
				int attributeAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(principality, RivalsCardAttribute.VictoryPoint);
				if (attributeAmount >= gameState.MatchState.RequiredVictoryPoints)
				{
					gameState.IntermediateState.VictoriousPlayer = i;
					break;
				}
			}
		}

		public static void ApplyGameEnd(RivalsGameState gameState, RivalsGameActionState action)
		{
		}
	}
}
