namespace Cyrevio.GameLogic.Model
{
  /// <summary>Counter-clockwise from 30 degrees (HexGridWorldSpace.GetOffsetForCorner: 60 * (n + 0.5) degrees).</summary>
  public enum HexGridCornerDirections
  {
    /// <summary>
    /// By 60 * (n + 0.5): RightTop = 0 lies at 30 degrees, Bottom = 4 at 270 degrees.
    /// </summary>
    RightTop = 0,
    Top = 1,
    LeftTop = 2,
    LeftBottom = 3,
    Bottom = 4,
    RightBottom = 5
  }
}
