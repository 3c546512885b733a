/*
 * Lumber variant of the resource-amplifier AI, passing Lumber to the base.
 */
using Rivals.GameLogic.Model;
namespace Rivals.AI
{
	public class LumberCampAICard : ResourceAmplifierAICard
	{
		public LumberCampAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc, RivalsCardAttribute.Lumber)
		{
		}
	}
}
