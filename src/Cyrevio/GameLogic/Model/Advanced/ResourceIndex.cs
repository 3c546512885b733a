namespace Cyrevio.GameLogic.Model.Advanced
{
  /// <summary>The first five follow BaseResourceType, the next three CakResourceType (ResourceEngine and TradeBoard convert by number).</summary>
  public enum ResourceIndex
  {
    /// <summary>
    /// Renumbering breaks the number-based conversions.
    /// </summary>
    Lumber = 0,
    Brick = 1,
    Wool = 2,
    Grain = 3,
    Ore = 4,
    Cloth = 5,
    Coin = 6,
    Paper = 7,
    Gold = 8
  }
}
