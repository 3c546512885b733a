/*
 * invalide is 0, and Brick through Gold run from 1 to 6, one less than the same names in
 * RivalsCardSkillTargetResource.
 */
namespace Rivals.GameLogic.Model
{
  public enum RivalsCardAttribute
  {
    invalide = 0,
    Brick,
    Grain,
    Lumber,
    Ore,
    Wool,
    Gold,
    GenericResource,
    VictoryPoint,
    SkillPoint,
    StrengthPoint,
    TradePoint,
    ProgressPoint,
    SailPoint,
    CannonPoints,
    Star,
    Owl
  }
}
