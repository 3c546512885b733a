/*
 * Two AI risk levels; High is 0 and so the default value.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum AIRiscDisposition
  {
    High = 0,
    Careful = 1,
  }
}
