/*
 * Card categories for the AI; INVALID is -1, so ActionCard is 0.
 */
namespace Rivals.AI
{
	public enum RivalsAICardType
	{
		INVALID = -1,
		ActionCard,
		SettlementRoad,
		City,
		GreenBorder,
		RedBorder,
	}
}
