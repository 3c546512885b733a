/*
 * Identifiers for 17 rule sets, 0 to 16, spanning base, Seafarer, CaK and combined scenarios plus
 * three tutorials; explicit numbers keep each member's value fixed.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum CyrevioGameRuleId
  {
    BaseGame = 0,
    BaseHarborMaster = 1,
    CitiesAndKnights = 2,
    CakTestScenario = 3,
    Seafarer = 4,
    SeafarerOasis = 5,
    SeafarerTreasureIsland = 6,
    SeafarerFogIsland = 7,
    SeafarerGreatCyrevio = 8,
    SeafarerAndCitiesAndKnight = 9,
    CakSfTestScenario = 10,
    CakSfFogIsland = 11,
    CakSfGreatCyrevio = 12,
    CakSfTreasureIsland = 13,
    TutorialBasis = 14,
    TutorialCak = 15,
    TutorialSf = 16
  }
}
