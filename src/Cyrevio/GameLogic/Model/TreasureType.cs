/*
 * Kinds of treasure reward; undefined is the zero default.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum TreasureType
  {
    undefined = 0,
    FreeCard = 1,
    FreeRoads = 2,
    GrainWoolBrick = 3,
    OneFreeResource = 4,
    TwoFreeResources = 5
  }
}
