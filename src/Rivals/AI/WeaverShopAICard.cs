/*
 * Resource amplifier AI card fixed to Wool; all behaviour comes from ResourceAmplifierAICard.
 */
using Rivals.GameLogic.Model;

namespace Rivals.AI
{
	public class WeaverShopAICard : ResourceAmplifierAICard
	{
		public WeaverShopAICard (int uid, RivalsCardData cardData, RivalsAICardLocation loc)
			: base (uid, cardData, loc, RivalsCardAttribute.Wool )
		{
		}
	}
}
