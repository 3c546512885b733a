/*
 * Four rotation states with explicit values zero through three, so First is the default.
 */
namespace Rivals.GameLogic.Model
{
  public enum RotationStates
  {
    First = 0,
    Second = 1,
    Third = 2,
    Fourth = 3
  }
}
