/*
 * The kinds of save game; LocalGame, written as 0, is the only one.
 */
namespace Common.Filesystem.Model
{
  public enum SaveGameType
  {
    LocalGame = 0,
  }
}
