/*
 * Plain data holder for a promotions response: a server time plus five promotion lists, which
 * PromotionManager copies into its own properties on each fetch.
 */
using System.Collections.Generic;
using System;

namespace Common.Promotion
{
    public class PlayerPromotionFromGsData
    {
        public DateTime serverTime;
        public List<Promotion> activePromotions;
        public List<Promotion> activePromotionsAll;
        public List<Promotion> offers;
        public List<Promotion> xpBoosts;
        public List<Promotion> expansions;
    }
}
