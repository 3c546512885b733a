/*
 * Tells which hex grid element a position denotes: face, edge or corner.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum HexGridPositionType
  {
    Face = 0,
    Edge = 1,
    Corner = 2
  }
}
