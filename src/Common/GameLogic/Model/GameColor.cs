/*
 * Eight colours, Red (0) through White (7), in a fixed numeric order.
 */
namespace Common.GameLogic.Model
{
  public enum GameColor
  {
    Red = 0,
    Blue = 1,
    Orange = 2,
    CremeWhite = 3,
    Brown = 4,
    Green = 5,
    Black = 6,
    White = 7,
  }
}
