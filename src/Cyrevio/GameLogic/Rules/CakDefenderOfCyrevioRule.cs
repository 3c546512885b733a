	/*
	 * Handles the Defender of Cyrevio award after barbarians are defeated. IsValid accepts the
	 * action only when exactly one player is affected and that player is the one acting. Apply
	 * adds one point, and GetDefenderPoints reads the tally, treating an unset value as 0.
	 */
	using Cyrevio.GameLogic.Model;

	namespace Cyrevio.GameLogic.Rules
	{
		public static class CakDefenderOfCyrevioRule
		{
			public static bool IsValid(Common.GameLogic.Model.CommonGameState gameState, Common.GameLogic.Model.CommonGameActionState actionState)
			{
				// Empty or missing affected-player data rejects the action.
				if(actionState.CyrevioGameActionState.AsDefeatBarbarians == null) return false;
				if(actionState.CyrevioGameActionState.AsDefeatBarbarians.PlayersAffected == null || 
					actionState.CyrevioGameActionState.AsDefeatBarbarians.PlayersAffected.Count == 0) return false;
				
				// A shared defeat with two or more affected players gives no award here.
				if(actionState.CyrevioGameActionState.AsDefeatBarbarians.PlayersAffected.Count > 1) return false;
				// Reading PlayerId.Value requires the action to carry a player id.
				if(actionState.CyrevioGameActionState.AsDefeatBarbarians.PlayersAffected[0] != actionState.PlayerId.Value) return false;
				return true;
			}

			public static void Apply(CyrevioGameState gameState, int playerId )
			{
				// An unset counter is read as 0, so the first award stores 1.
				int points = gameState.Player [playerId].Inventory.DefenderOfCyrevioPoints.GetValueOrDefault ();
				gameState.Player [playerId].Inventory.DefenderOfCyrevioPoints = points + 1;
			}
			
			public static int GetDefenderPoints(CyrevioGameState gameState, int playerId)
			{
				return gameState.Player [playerId].Inventory.DefenderOfCyrevioPoints.GetValueOrDefault();
			}
		}
	}
