/*
 * Names the two games, Cyrevio (0) and Rivals (1).
 */
namespace Common.GameLogic.Model
{
  public enum GameType
  {
    Cyrevio = 0,
    Rivals = 1,
  }
}
