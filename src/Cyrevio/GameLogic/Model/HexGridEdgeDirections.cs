namespace Cyrevio.GameLogic.Model
{
  /// <summary>Counter-clockwise, in the order of FacePosition.GetNeighbors (HexGridUtil steps to the next and previous one by number).</summary>
  public enum HexGridEdgeDirections
  {
    /// <summary>
    /// Values must stay consecutive from 0 to 5 in this order, because neighbouring directions are
    /// reached by adding or subtracting one.
    /// </summary>
    Right = 0,
    RightTop = 1,
    LeftTop = 2,
    Left = 3,
    LeftBottom = 4,
    RightBottom = 5
  }
}
