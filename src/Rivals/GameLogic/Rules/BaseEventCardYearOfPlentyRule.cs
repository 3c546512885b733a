using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	/*
	 * It's a gift! Take up to 3 (2) grain from the supply and place the grain (-wise)
	 * on unlimited resource fields.
	 */
	public static class BaseEventCardYearOfPlentyRule
	{
		/// <summary>
		/// Valid as soon as at least one field is selected. How many fields are selected and what
		/// kind they are is not checked here.
		/// </summary>
		public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			if (action.RivalsGameActionState.AsYearOfPlentyFields.SelectedFields.Count < 1)
			{
				return false;
			}
			return true;
		}

		public static void Apply(CommonGameState commonGameState, CommonGameActionState action, int playerID)
		{
			var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			foreach (var pos in action.RivalsGameActionState.AsYearOfPlentyFields.SelectedFields)
			{
				// The field rotation is increased index is an index for the rotation array 0..2
				var cardState = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, pos);
				// Each selected position gets one rotation step, so a position listed twice is
				// rotated twice.
				cardState.IncreaseRotation(1, commonGameState.RivalsGameState.BoardState.Principalities[action.PlayerId.Value]);
			}
			// Cleared only after all selected fields have been rotated.
			commonGameState.RivalsGameState.IntermediateState.PlayedEventCard = null; // after the last usage we have to reset the event card
		}
	}
}
