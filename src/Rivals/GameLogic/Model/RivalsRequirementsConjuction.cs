/*
 * Enumerates conjunction kinds for requirements, with Empty as the zero default value.
 */
namespace Rivals.GameLogic.Model
{
  public enum RivalsRequirementsConjuction
  {
    Empty = 0,
    And,
    Or,
    Negate,
    SpecialEopGoldCache
  }
}
