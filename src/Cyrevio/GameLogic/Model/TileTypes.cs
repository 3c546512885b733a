/*
 * Kinds of land a board tile can be; Undefined and None share 0.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum TileTypes
  {
    Undefined = 0,
    None = 0,
    Desert = 1,
    Forest = 2,
    Hills = 3,
    Mountains = 4,
    Pasture = 5,
    Fields = 6,
    Water = 7,
    Gold = 8
  }
}
