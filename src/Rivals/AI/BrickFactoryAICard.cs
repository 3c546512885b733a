/*
 * All behavior comes from ResourceAmplifierAICard, set up here for the Brick attribute.
 */
namespace Rivals.AI
{
    using Rivals.GameLogic.Model;
    using Rivals.GameLogic.Rules;
    
    public class BrickFactoryAICard : ResourceAmplifierAICard
    {
        public BrickFactoryAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc, RivalsCardAttribute.Brick)
        {
        }
    }
}
