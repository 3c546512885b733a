namespace Rivals.GameLogic.Model
{
  // The faces of the event die (5 and 6 draw an event card); MatchState.DieEvent holds the rolled face.
  public enum DiceEventType
  {
    /// <summary>
    /// There is no member 0, so a default-valued DiceEventType names no face.
    /// </summary>
    RobberPaths = 1,
    DiceEventTrade = 2,
    DiceEventCelebration = 3,
    DiceEventPlentifulHarvest = 4
  }
}
