/*
 * Ore variant of the resource-amplifier AI, passing Ore to the base.
 */
using Rivals.GameLogic.Model;
namespace Rivals.AI
{
	public class IronFoundryAICard : ResourceAmplifierAICard
	{
		public IronFoundryAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc, RivalsCardAttribute.Ore)
		{
		}
	}
}
