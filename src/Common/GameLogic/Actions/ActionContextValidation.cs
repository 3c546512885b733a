/*
 * Checks whether the game state's current context id appears in the given list of valid contexts.
 */
using System.Linq;
using Common.GameLogic.Model;

namespace Common.GameLogic.Actions
{
	public static class ActionContextValidation
	{

		public static bool IsValidContext( CommonContextId[] validContexts, CommonGameState gameState )
		{
			return validContexts.Contains( gameState.ContextState.CurrentContextId );
		}
	}
}
