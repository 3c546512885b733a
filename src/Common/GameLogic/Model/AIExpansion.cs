/*
 * Three ordered levels, Low (0) through High (2), with fixed numeric values.
 */
namespace Common.GameLogic.Model
{
  public enum AIExpansion
  {
    Low = 0,
    Medium = 1,
    High = 2,
  }
}
