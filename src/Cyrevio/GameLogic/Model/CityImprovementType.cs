namespace Cyrevio.GameLogic.Model
{
  /// <summary>Numbered from 0: the AI draws Rng.Next(0, 3) and the views index their crowns with it.</summary>
  public enum CityImprovementType
  {
    /// <summary>
    /// Sent as this int in CyrevioIntermediateState.BuildMetropolType, field 15; keep values
    /// stable.
    /// </summary>
    Trade = 0,
    Politics = 1,
    Science = 2
  }
}
