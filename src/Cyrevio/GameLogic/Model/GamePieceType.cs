/*
 * Names the board piece and marker kinds with fixed integer codes.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum GamePieceType
  {
    Undefined = 0,
    /// <summary>
    /// Shares the value 0 with Undefined, so both names are the same member, and ToString on 0 may
    /// return either name.
    /// </summary>
    none = 0,
    Tile = 1,
    Water = 2,
    ValueChip = 3,
    Harbor = 4,
    Robber = 5,
    Pirat = 6,
    Settlement = 7,
    City = 8,
    Metropol = 9,
    DestroyedCity = 10,
    Road = 11,
    Ship = 12,
    Knight_Weak = 13,
    Knight_Strong = 14,
    Knight_Mighty = 15,
    Wall = 16,
    Merchant = 17,
    BarbarianIndicator = 18,
    Treasure = 19
  }
}
