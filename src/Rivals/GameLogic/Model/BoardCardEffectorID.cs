/*
 * Identifiers for board card effects, with 0 reserved as Invalid.
 */
namespace Rivals.GameLogic.Model
{
  public enum BoardCardEffectorID
  {
    Invalid = 0,
    BonusDiceAmount,
    CompleteRobberProtection,
    FireBrigade,
    PlagueProtection,
    Storehouse
  }
}
