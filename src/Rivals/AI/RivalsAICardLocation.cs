namespace Rivals.AI
{
	/// <summary>
	/// Known follows Stack6, so it takes the value 7.
	/// </summary>
	public enum RivalsAICardLocation
	{
		INVALID = -1,
		Unknown = 0,
		// the draw stacks of the game state, counted from 0, are the AI's Stack1 to Stack6
		DrawStack0 = 1,
		Stack1 = 1,
		Stack2 = 2,
		Stack3 = 3,
		Stack4 = 4,
		Stack5 = 5,
		Stack6 = 6,
		Known,
		HandcardsAI,
		HandcardsOpponent,
		PrincipalityAI,
		PrincipalityOpponent,
		DiscardStack,
		BuildStack,
		OpenStack1,
		OpenStack2,
		OpenStack3,
		OpenStack4,
	}
}
