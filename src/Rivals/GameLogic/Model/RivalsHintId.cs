/*
 * The single member NotValidInContext is 0, the same as the default value.
 */
namespace Rivals.GameLogic.Model
{
  public enum RivalsHintId
  {
    NotValidInContext
  }
}
