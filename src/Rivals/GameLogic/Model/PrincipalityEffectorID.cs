/*
 * Only Invalid has an explicit value and the rest count up from 1, so Pharmacy is 8 and
 * TradingBase is 22; inserting a member renumbers every later one.
 */
namespace Rivals.GameLogic.Model
{
  public enum PrincipalityEffectorID
  {
    Invalid = 0,
    Chapel123,
    Chapel456,
    DiceEventTradeAdvanceIncreaseAmount,
    GoldCacheDontDistributeGoldAutomatically,
    Harbor,
    Irmgard,
    Marketplace,
    Pharmacy,
    PlentifulHarvestGainGold,
    ProtectionAgainstEOTActionCards_12,
    ProtectionAgainstEOTActionCards_345,
    ReduceBuildCostsForExpansiveCityExpansions,
    ReduceBuildCostsForHeroes,
    ReduceCardSearchCost,
    SaltSilo,
    Trade2For1Brick,
    Trade2For1Gold,
    Trade2For1Grain,
    Trade2For1Lumber,
    Trade2For1Ore,
    Trade2For1Wool,
    TradingBase
  }
}
