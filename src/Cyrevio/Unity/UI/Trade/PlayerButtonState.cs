namespace Cyrevio.Unity.UI.Trade
{
  /// <summary>
  /// The answer of an opponent to the local player's trade offer, as his button on the trade board shows it.
  /// </summary>
  public enum PlayerButtonState
  {
    NONE,
    WAITING,
    ACCEPTED,
    DENIED,
  }
}
