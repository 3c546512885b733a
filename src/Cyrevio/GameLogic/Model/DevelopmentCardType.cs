/*
 * Lists development card kinds, each pinned to a fixed integer value.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum DevelopmentCardType
  {
    Knight = 0,
    RoadBuilding = 1,
    YearOfPlenty = 2,
    Monopoly = 3,
    Victory = 4
  }
}
