namespace Cyrevio.GameLogic.Model.Cheating
{
  /// <summary>A chat cheat's command; ChatCheatingComponent matches the first word of the message to a name.</summary>
  public enum CheatAction
  {
    /// <summary>
    /// Zero, so a default or unset CheatAction is Undefined.
    /// </summary>
    Undefined = 0,
    Give = 1,
    DiceResult = 2
  }
}
