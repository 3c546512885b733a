/*
 * Chooses the board positions of value chips on start-island tiles, ranking them by how the
 * buildings on each tile's corners relate to the given player. Initialize has to run once before
 * GetChipList: it maps buildings to chips, sorts each chip into lists, then drops chips that
 * appear in the single-chip lists from the other lists. When the caller asks for it, chips showing
 * 6 or 8 go into a separate container that is consulted after the normal one. GetChipList returns
 * the first non-empty group in a fixed order of priority.
 */
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Model
{

  public class ReductionInResourcesCalculator
  {
    /// <summary>
    /// Maps each building found at a start-island tile corner to every start-island chip it
    /// touches; a count of 1 means the building touches only that chip.
    /// </summary>
    private Dictionary<PositionedGamePiece, List<PositionedGamePiece>> buildingToValuechips = new Dictionary<PositionedGamePiece, List<PositionedGamePiece>>();

    /// <summary>
    /// The reverse mapping: each start-island chip to the buildings at its tile's corners, possibly
    /// none.
    /// </summary>
    private Dictionary<PositionedGamePiece, List<PositionedGamePiece>> startislandValueChipDict = new Dictionary<PositionedGamePiece, List<PositionedGamePiece>>();


    /// <summary>
    /// Holds the 6 and 8 chips when red numbers are checked; otherwise every chip goes into
    /// normalContainer.
    /// </summary>
    private ChipListContainer redNumberContainer = new ChipListContainer();
    private ChipListContainer normalContainer = new ChipListContainer();

    /// <summary>
    /// The dictionaries are filled with Add, so an instance supports only one call; a second call
    /// throws when it adds a chip that is already present.
    /// </summary>
    public void Initialize(CyrevioGameState gameState, bool needToCheckForRedNumbers, int playerId)
    {
      CalculateValuechipGrid(gameState);
      FillValueChipLists(needToCheckForRedNumbers, playerId);
      RemoveSingleChipBuildingsFromLists();
    }

    private void CalculateValuechipGrid(CyrevioGameState gameState)
    {
      //Fill dictionaries
      var valueChips = BoardQuery.GetGamePiecesOfTypeValueChip(gameState);
      foreach (PositionedGamePiece valueChip in valueChips.Values)
      {
        PositionedGamePiece tile = BoardQuery.GetTileAt(valueChip.Position.AsFacePos, gameState);

        // Only value chips on start-island tiles are considered; every other chip is ignored.
        if (tile.Piece.AsTile.IsStartIsland == true)
        {
          startislandValueChipDict.Add(valueChip, new List<PositionedGamePiece>());
          foreach (HexGridCornerDirections cornerdirection in System.Enum.GetValues(typeof(HexGridCornerDirections)))
          {
            HexGridPosition corner = HexGridUtil.GetCornerFromFace(tile.Position.AsFacePos, cornerdirection);
            PositionedGamePiece building = BoardQuery.GetBuildingAtPosition(gameState, corner);
            if (building != null)
            {
              // PositionedGamePiece compares by value, so the same building reached from two tiles
              // lands under one key and its chip count grows to 2.
              if (!buildingToValuechips.ContainsKey(building)) { buildingToValuechips.Add(building, new List<PositionedGamePiece>()); }

              buildingToValuechips[building].Add(valueChip);
              startislandValueChipDict[valueChip].Add(building);
            }
          }
        }
      }
    }

    private void FillValueChipLists(bool needToCheckForRedNumbers, int playerId)
    {
      foreach (KeyValuePair<PositionedGamePiece, List<PositionedGamePiece>> valueChipToBuildingList in startislandValueChipDict)
      {

        PositionedGamePiece chip = valueChipToBuildingList.Key;

        // Example: with the flag set, a chip whose value converts to 8 goes to the red container,
        // and a 5 goes to the normal one.
        bool isRedNumber = needToCheckForRedNumbers && (NumberChipRules.ToInt(chip.Piece.AsValueChip.Value) == 6 || NumberChipRules.ToInt(chip.Piece.AsValueChip.Value) == 8);

        ChipListContainer correctContainer = isRedNumber ? redNumberContainer : normalContainer;

        bool addedChip = false;

        if (valueChipToBuildingList.Value.Count > 0)
        {

          foreach (PositionedGamePiece building in valueChipToBuildingList.Value)
          {

            //Chip with building that touches only this chip
            if (buildingToValuechips[building].Count == 1)
            {
              // A building that touches only this chip files it as playerOne if it belongs to the
              // player, otherwise as one.
              if (building.Piece.OwnedByPlayer == playerId)
              {
                AddNoDouble(ref correctContainer.playerOneValueChipList, chip.Position);
              }
              else
              {
                AddNoDouble(ref correctContainer.oneValueChipList, chip.Position);
              }

              addedChip = true;
            }

            //Chip with multiple buildings - currentPlayer
            else if (building.Piece.OwnedByPlayer == playerId)
            {
              AddNoDouble(ref correctContainer.currentPlayerChipList, chip.Position);
              addedChip = true;
            }
          }
        }

        // Example: a chip with no buildings, or whose only building is owned by someone else and
        // touches two chips, ends up here.
        if (!addedChip)
        //Chip without buildings at start or other player have building at start
        {
          AddNoDouble(ref correctContainer.otherPlayerChipList, chip.Position);
        }
      }
    }

    private void RemoveSingleChipBuildingsFromLists()
    {
      // Every single-chip entry is removed from the currentPlayer and otherPlayer lists of its own
      // container, so those lists end up holding only chips with no single-chip building.
      foreach (HexGridPosition position in normalContainer.oneValueChipList)
      {
        normalContainer.currentPlayerChipList.Remove(position);
        normalContainer.otherPlayerChipList.Remove(position);
      }

      foreach (HexGridPosition position in normalContainer.playerOneValueChipList)
      {
        normalContainer.currentPlayerChipList.Remove(position);
        normalContainer.otherPlayerChipList.Remove(position);
      }

      foreach (HexGridPosition position in redNumberContainer.oneValueChipList)
      {
        redNumberContainer.currentPlayerChipList.Remove(position);
        redNumberContainer.otherPlayerChipList.Remove(position);
      }

      foreach (HexGridPosition position in redNumberContainer.playerOneValueChipList)
      {
        redNumberContainer.currentPlayerChipList.Remove(position);
        redNumberContainer.otherPlayerChipList.Remove(position);
      }

    }

    private void AddNoDouble(ref List<HexGridPosition> list, HexGridPosition position)
    {
      // A chip can be reached through several buildings; this keeps each position at most once per
      // list.
      if (!list.Contains(position)) { list.Add(position); }
    }

    public List<HexGridPosition> GetChipList()
    {
      // Priority: the player's normal chips, then the player's red chips, then all other players'
      // chips, and finally every single-chip entry.
      if (normalContainer.currentPlayerChipList.Count > 0) { return normalContainer.currentPlayerChipList; }
      if (redNumberContainer.currentPlayerChipList.Count > 0) { return redNumberContainer.currentPlayerChipList; }
      if (normalContainer.otherPlayerChipList.Count + redNumberContainer.otherPlayerChipList.Count > 0)
      {
        // The returned list is normalContainer's own otherPlayer list, extended in place with the
        // red entries.
        List<HexGridPosition> otherPlayerChips = normalContainer.otherPlayerChipList;
        otherPlayerChips.AddRange(redNumberContainer.otherPlayerChipList);
        return otherPlayerChips;
      }

      // Again the container's own list is returned, with the red and one-chip lists appended to it
      // in turn.
      List<HexGridPosition> playerOneValueChips = normalContainer.playerOneValueChipList;
      playerOneValueChips.AddRange(redNumberContainer.playerOneValueChipList);
      playerOneValueChips.AddRange(normalContainer.oneValueChipList);
      playerOneValueChips.AddRange(redNumberContainer.oneValueChipList);

      return playerOneValueChips;
    }

    private class ChipListContainer
    {
      public List<HexGridPosition> oneValueChipList = new List<HexGridPosition>();
      public List<HexGridPosition> playerOneValueChipList = new List<HexGridPosition>();
      public List<HexGridPosition> currentPlayerChipList = new List<HexGridPosition>();
      public List<HexGridPosition> otherPlayerChipList = new List<HexGridPosition>();
    }
  }
}
