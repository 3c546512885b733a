namespace Cyrevio.GameLogic.Model
{
  /// <summary>A chip's value is its number (NumberChipRules.ToInt, FromInt); every name for "no number" is 0, which ResourceDistribution.GetRow takes as no row.</summary>
  public enum ValueChipTypes
  {
    /// <summary>
    /// Five names share 0, so a test against None is also true for Zero, N0, Invalid and Undefined.
    /// </summary>
    None = 0,
    Zero = 0,
    N0 = 0,
    Invalid = 0,
    Undefined = 0,
    N2 = 2,
    N3 = 3,
    N4 = 4,
    N5 = 5,
    N6 = 6,
    N8 = 8,
    N9 = 9,
    N10 = 10,
    N11 = 11,
    N12 = 12
  }
}
