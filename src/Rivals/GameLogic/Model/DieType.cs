namespace Rivals.GameLogic.Model
{
  // Index of each die in Base_RollDice_GameActionState.DiceValues.
  public enum DieType
  {
    /// <summary>
    /// Values are array indices, so they must stay dense and start at zero.
    /// </summary>
    Produce = 0,
    Event = 1
  }
}
