namespace Common.GameLogic.Model
{
  public enum GameColor
  {
    White = 0,
    Red = 1,
    Blue = 2,
    Orange = 3,
    Green = 4,
    Brown = 5,
    Black = 6,
    CremeWhite = 7,
  }
}
