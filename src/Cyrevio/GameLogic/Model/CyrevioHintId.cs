/*
 * Hint identifiers; the single member, NotValidInContext, is 0 and so the default.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum CyrevioHintId
  {
    NotValidInContext = 0
  }
}
