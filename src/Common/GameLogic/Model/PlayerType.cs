/*
 * Whether a player is human (0) or a permanent AI (1).
 */
namespace Common.GameLogic.Model
{
  public enum PlayerType
  {
    Human = 0,
    PermanentAI = 1,
  }
}
