/*
 * Four strategy choices, Default (0) through Revenue (3), with fixed numeric values.
 */
namespace Common.GameLogic.Model
{
  public enum AIStrategy
  {
    Default = 0,
    LongestRoad = 1,
    KnightForce = 2,
    Revenue = 3,
  }
}
