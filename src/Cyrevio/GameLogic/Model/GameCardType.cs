/*
 * Classifies game cards into five categories with fixed integer codes.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum GameCardType
  {
    BaseResource = 0,
    CakResource = 1,
    DevelopmentCard = 2,
    ProgressCard = 3,
    Wildcard = 4
  }
}
