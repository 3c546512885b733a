/*
 * Kinds of cheat action, with 0 reserved as Undefined.
 */
namespace Rivals.GameLogic.Model.Cheating
{
  public enum CheatAction
  {
    Undefined = 0,
    DiceResult,
    EventCard,
    DrawCard,
    TurnResources
  }
}
