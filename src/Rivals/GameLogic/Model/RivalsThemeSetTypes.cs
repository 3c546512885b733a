/*
 * Enumerates theme set kinds; None is zero, and the later members number upward from one in
 * declaration order.
 */
namespace Rivals.GameLogic.Model
{
  public enum RivalsThemeSetTypes
  {
    None = 0,
    BasicSet,
    BasicBuildSet,
    EraOfGold,
    EraOfTurmoil,
    EraOfProgress,
    EraOfExplorers,
    EraOfSages,
    EraOfProsperity,
    EraOfIntrigue,
    EraOfMerchantPrinces,
    EraOfBarbarians
  }
}
