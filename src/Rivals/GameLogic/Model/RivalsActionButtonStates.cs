/*
 * Deactivated is 0, which is also this enum's default value.
 */
namespace Rivals.GameLogic.Model
{
  public enum RivalsActionButtonStates
  {
    Deactivated,
    RollDice,
    EndActionPhase,
    Confirm,
    SkipOptionalAction
  }
}
