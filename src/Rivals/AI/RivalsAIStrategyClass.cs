namespace Rivals.AI
{
	// a card's character value 1 to 4 less one
	public enum RivalsAIStrategyClass
	{
		INVALID = -1,
		StrategyClass1 = 0,
		StrategyClass2 = 1,
		StrategyClass3 = 2,
		StrategyClass4 = 3,
		/// <summary>
		/// C0 to C3 alias StrategyClass1 to StrategyClass4, so both names hold equal values.
		/// </summary>
		C0 = StrategyClass1,
		C1 = StrategyClass2,
		C2 = StrategyClass3,
		C3 = StrategyClass4,
	}
}
