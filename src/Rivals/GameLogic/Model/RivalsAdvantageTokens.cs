/*
 * TradeAdvantage is 0, so a default value reads as TradeAdvantage.
 */
namespace Rivals.GameLogic.Model
{
  public enum RivalsAdvantageTokens
  {
    TradeAdvantage,
    StrengthAdvantage
  }
}
