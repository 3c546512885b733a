/*
 * Accepts a stack search selection only when one exists and it picks no more cards than
 * TargetAmount; picking fewer, or none at all, still passes.
 */
using UnityEngine;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	public static class BaseStackSearchRule
	{

		public static bool IsCardSelectionValid(RivalsGameState gameState, RivalsGameActionState action)
		{
			if (action.DrawSelectedCards == null)
			{
				return false;
			}
			if (action.DrawSelectedCards.SelectedCardIndices.Count > action.DrawSelectedCards.TargetAmount)
			{
				return false;
			}
			return true;
		}
	}
}
