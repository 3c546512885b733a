/*
 * Kinds of hint; ActionNotAvailable, value 0, is its only member.
 */
namespace Common.GameLogic.Model
{
  public enum HintType
  {
    ActionNotAvailable = 0,
  }
}
