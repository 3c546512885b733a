/*
 * Names the four event die faces, each with an explicit integer code.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum EventDiceState
  {
    Barbarian = 0,
    Science = 1,
    Politic = 2,
    Trade = 3
  }
}
