namespace Cyrevio.GameLogic.Model
{
  public enum AIStrategy
  {
    Default = 0,
    Revenue = 1,
    KnightForce = 2,
    LongestRoad = 3
  }
}
