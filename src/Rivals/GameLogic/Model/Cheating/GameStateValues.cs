/*
 * Named game-state values for cheating, with 0 reserved as Undefined and the rest numbered upward.
 */
namespace Rivals.GameLogic.Model.Cheating
{
  public enum GameStateValues
  {
    Undefined = 0,
    On,
    Ai,
    Dice,
    Feud,
    FraternalFeuds,
    TradeShipRace,
    Invention,
    TravelingMerchant,
    YearOfPlenty,
    Yule,
    EOP_Plague,
    EOG_GiftForThePrince,
    EOT_Riots
  }
}
