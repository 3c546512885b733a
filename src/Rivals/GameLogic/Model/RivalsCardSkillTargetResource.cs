/*
 * Brick is 2 here but 1 in RivalsCardAttribute, so a cast between them does not map by name.
 */
namespace Rivals.GameLogic.Model
{
  public enum RivalsCardSkillTargetResource
  {
    Invalid = 0,
    Any,
    Brick,
    Grain,
    Lumber,
    Ore,
    Wool,
    Gold
  }
}
