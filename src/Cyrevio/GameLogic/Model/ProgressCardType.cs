/*
 * Lists the progress card kinds with explicit consecutive codes from 0 to 25.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum ProgressCardType
  {
    Alchemist = 0,
    Crane = 1,
    Engineer = 2,
    Inventor = 3,
    Irrigation = 4,
    Medicine = 5,
    Mining = 6,
    Printer = 7,
    /// <summary>
    /// This member is 8 and is unrelated to DevelopmentCardType.RoadBuilding, which is 1 in a
    /// separate enum type.
    /// </summary>
    RoadBuilding = 8,
    Smith = 9,
    Bishop = 10,
    Constitution = 11,
    Deserter = 12,
    Diplomat = 13,
    Intrigue = 14,
    Saboteur = 15,
    Spy = 16,
    Warlord = 17,
    Wedding = 18,
    CommercialHarbor = 19,
    MasterMerchant = 20,
    Merchant = 21,
    MerchantFleet = 22,
    ResourceMonopoly = 23,
    TradeMonopoly = 24,
    Development = 25
  }
}
