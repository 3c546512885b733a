/*
 * Grain variant of the resource-amplifier AI, passing Grain to the base.
 */
using Rivals.GameLogic.Model;
namespace Rivals.AI
{
	public class GrainMillAICard : ResourceAmplifierAICard
	{
		public GrainMillAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc, RivalsCardAttribute.Grain)
		{
		}
	}
}
