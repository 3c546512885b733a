/*
 * Build cost kinds numbered 0 to 8; the prefix groups them into Base, Sea and CaK.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum CyrevioBuildCostType
  {
    Base_Road = 0,
    Base_Settlement = 1,
    Base_City = 2,
    Base_DevelopmentCard = 3,
    Sea_Ship = 4,
    CaK_CityWall = 5,
    CaK_BuyKnight = 6,
    CaK_ActivateKnight = 7,
    CaK_UpgradeKnight = 8
  }
}
