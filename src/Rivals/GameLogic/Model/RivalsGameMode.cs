/*
 * None is 0, and Duel, the last member, is 3.
 */
namespace Rivals.GameLogic.Model
{
  public enum RivalsGameMode
  {
    None = 0,
    FirstCataner,
    ThemeSets,
    Duel
  }
}
