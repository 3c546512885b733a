/*
 * Harbor kinds: one generic kind plus five named ones, with fixed codes.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum HarborType
  {
    Generic = 0,
    Lumber = 1,
    Brick = 2,
    Wool = 3,
    Grain = 4,
    Ore = 5
  }
}
