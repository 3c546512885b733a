/*
 * Holds the per-resource vectors that TradeBoard draws and reads back. The constructor sets every
 * vector to ResourceVector.Zero except TradeRatio, which stays null so that SetupRatio hides the
 * ratio labels.
 */
using Cyrevio.GameLogic.Model.Advanced;

namespace Cyrevio.Unity.UI.Trade
{
  public class TradeBoardInfo
  {
    public ResourceVector TradeRatio;

    public TradeBoardInfo()
    {
      PlayerCards = ResourceVector.Zero;
      PlayerCardsSelected = ResourceVector.Zero;
      OpponentCards = ResourceVector.Zero;
      OpponentCardsSelected = ResourceVector.Zero;
      PlayerCardsLocked = ResourceVector.Zero;
      OpponentCardsLocked = ResourceVector.Zero;
      PlayerCardsUnavailable = ResourceVector.Zero;
    }

    public ResourceVector PlayerCards { get; set; }
    public ResourceVector PlayerCardsSelected { get; set; }
    public ResourceVector OpponentCards { get; set; }
    public ResourceVector OpponentCardsSelected { get; set; }
    public ResourceVector PlayerCardsLocked { get; set; }
    public ResourceVector OpponentCardsLocked { get; set; }
    public ResourceVector PlayerCardsUnavailable { get; set; }

    /// <summary>
    /// Copies each vector through ResourceVector.Copy. TradeRatio and PlayerCardsUnavailable are
    /// copied only when non-null. The other vectors must be non-null.
    /// </summary>
    public TradeBoardInfo Copy()
    {
      TradeBoardInfo newInfo = new TradeBoardInfo();

      if (TradeRatio != null)
      {
        newInfo.TradeRatio = TradeRatio.Copy();
      }
      newInfo.PlayerCards = PlayerCards.Copy();
      newInfo.PlayerCardsSelected = PlayerCardsSelected.Copy();
      newInfo.PlayerCardsLocked = PlayerCardsLocked.Copy();
      if (PlayerCardsUnavailable != null)
      {
        newInfo.PlayerCardsUnavailable = PlayerCardsUnavailable.Copy();
      }

      newInfo.OpponentCards = OpponentCards.Copy();
      newInfo.OpponentCardsSelected = OpponentCardsSelected.Copy();
      newInfo.OpponentCardsLocked = OpponentCardsLocked.Copy();

      return newInfo;
    }

  }
}
