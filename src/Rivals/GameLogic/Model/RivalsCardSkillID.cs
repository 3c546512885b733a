/*
 * None is 0 and the rest count up from 1. Names shared with PrincipalityEffectorID have different
 * values: Pharmacy is 22 here but 8 there, so an integer cast between the two enums does not keep
 * the name.
 */
namespace Rivals.GameLogic.Model
{
  public enum RivalsCardSkillID
  {
    None = 0,
    BathHouse,
    BonusDiceAmountForTargetResource,
    BuildingCrane,
    Chapel123,
    Chapel456,
    DiceEventTradeAdvanceIncreaseAmount,
    DrillGround,
    EOT_TitheBarn,
    Fairgrounds,
    FireBrigade,
    GoldCache,
    GoldOnPlentifulHarvest,
    Harbor,
    Irmgard,
    LargeTradeShip,
    Marketplace,
    OnBuild_DestroyEnemyShip,
    OnBuild_DrawStackSearch,
    OnBuild_EOTTitheBarn,
    OnBuild_GainResources,
    ParishHall,
    Pharmacy,
    ProtectionAgainstEOTActionCards_12,
    ProtectionAgainstEOTActionCards_345,
    SaltSilo,
    Storehouse,
    TradeGoldOncePerRound,
    TradeShipForTargetResource,
    TradingBase
  }
}
