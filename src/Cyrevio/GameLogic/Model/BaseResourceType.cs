/*
 * Five base resources numbered 0 to 4, matching ResourceIndex's first five.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum BaseResourceType
  {
    Lumber = 0,
    Brick = 1,
    Wool = 2,
    Grain = 3,
    Ore = 4
  }
}
