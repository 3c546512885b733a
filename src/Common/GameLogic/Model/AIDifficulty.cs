/*
 * Difficulty levels for computer players, numbered from Dumm at -1 up to Hard at 2.
 */
namespace Common.GameLogic.Model
{
  public enum AIDifficulty
  {
    Dumm = -1,
    Easy = 0,
    Normal = 1,
    Hard = 2,
  }
}
