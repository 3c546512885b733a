/*
 * Road is 0, so an unset field of this type reads as Road.
 */
namespace Rivals.GameLogic.Model
{
  public enum RivalsCardCategory
  {
    Road,
    Settlement,
    City,
    Region,
    Building,
    ExtraordinarySite,
    Unit,
    UnitHero,
    UnitSage,
    UnitShip,
    UnitTradeShip,
    ActionNeutral,
    ActionOffense,
    Event
  }
}
