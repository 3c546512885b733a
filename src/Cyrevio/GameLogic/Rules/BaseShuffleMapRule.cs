using Common.GameLogic.Model;
using Common.Unity;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Cyrevio.GameLogic.Rules
{
    /// <summary>
    /// Shuffles tiles, value chips, harbors and treasures within their shuffle groups, according to
    /// the chosen ShuffleMode.
    /// </summary>
    public static class BaseShuffleMapRule
    {
        // ================ NEW SHUFFLE MECHANIC ==============

        public static void ShuffleMap(CommonGameState gameState, ShuffleMode usedMode)
        {
            // An unlisted mode leaves the map unchanged.
            switch (usedMode)
            {
                case ShuffleMode.NormalShuffeling:
                    ShuffleIslandMaps(gameState);
                    break;
                case ShuffleMode.Drought:
                    ShuffleMapsWithWater(gameState);
                    break;
                case ShuffleMode.GreatCyrevio:
                    ShuffleGreatCyrevio(gameState);
                    break;
                case ShuffleMode.Oases:
                    ShuffleOases(gameState);
                    break;
                case ShuffleMode.FogIsland:
                    ShuffleFogIslandMap(gameState);
                    break;
                default:
                    break;
            }
        }

        private static void ShuffleIslandMaps(CommonGameState gameState)
        {
            // Create Islands with land tiles shuffled
            Dictionary<int, List<PositionedGamePiece>> groups = GetSortedLandTiles(gameState.CyrevioGameState);
            ShuffleTiles(gameState, groups);
        }

        private static void ShuffleGreatCyrevio(CommonGameState gameState)
        {
            // Create main island (group 0 only) 
            Dictionary<int, List<PositionedGamePiece>> groups = GetStartIslandLandTiles(gameState.CyrevioGameState);
            // Only start-island tiles are shuffled, as group 0. The robber then goes to the first
            // desert found on the whole board, not to the shuffled deserts.
            ShuffleTiles(gameState, groups, false);
            PlaceRobberOnDesert(gameState.CyrevioGameState);
        }

        private static void ShuffleOases(CommonGameState gameState)
        {
            // Create Islands with land tiles shuffled
            Dictionary<int, List<PositionedGamePiece>> groups = GetSortedLandTilesWithFog(gameState.CyrevioGameState);
            ShuffleTiles(gameState, groups, false);
        }

        /// <summary> Extracts the land tiles from the map and shuffles them </summary>
        public static void ShuffleMapsWithWater(CommonGameState gameState)
        {
            // Create Islands with land tiles shuffled
            Dictionary<int, List<PositionedGamePiece>> groups = GetSortedLandTiles(gameState.CyrevioGameState);
            // Water tiles with a nonzero shuffle group are shuffled like land. Any chip that lands
            // on water is then moved off it.
            ShuffleTiles(gameState, groups, true, true);
        }

        private static void ShuffleFogIslandMap(CommonGameState gameState)
        {
            Dictionary<int, List<PositionedGamePiece>> groups = GetSortedLandTiles(gameState.CyrevioGameState);
            ShuffleTiles(gameState, groups, false);
            // The robber is skipped during the shuffle and placed on the first desert on the board
            // afterwards.
            PlaceRobberOnDesert(gameState.CyrevioGameState);
        }

        private static void ShuffleTiles(CommonGameState gameState, Dictionary<int, List<PositionedGamePiece>> landLists, bool moveRobber = true, bool withWater = false)
        {
            // Sort Chips in a seperate list if there are multiple islands
            var chipLists = GetSortedValueChips(landLists, gameState.CyrevioGameState);

            // Get all desert tiles to see which islands have a desert
            List<PositionedGamePiece> deserts;
            List<HexGridPosition> tilesWithoutChip;
            // Desert positions are copied before the shuffle. MoveChipsFromInvalidPlace needs them
            // to know which spots had no chip.
            FindAllTilesOfType(landLists, out deserts, out tilesWithoutChip, TileTypes.Desert);

            // Init all water tiles if exists
            List<PositionedGamePiece> waters = null;
            List<HexGridPosition> tilesWithoutWater = null;
            if (withWater) { FindAllTilesOfType(landLists, out waters, out tilesWithoutWater, TileTypes.Water); }

            // Get random number generator
            FastRandom random = gameState.CreateRNG((int)Time.time);

            // Shuffle the land tiles
            foreach (var list in landLists) { ShuffleLand(list.Value, random, gameState.CyrevioGameState); ShuffleLand(list.Value, random, gameState.CyrevioGameState); }

            // Move ValueChips if missing on broken tiles
            MoveChipsFromInvalidPlace(deserts, tilesWithoutChip, gameState.CyrevioGameState);
            if (withWater) { MoveChipsFromInvalidPlace(waters, tilesWithoutWater, gameState.CyrevioGameState); }

            // Shuffle all chips in their islands so that identical chips don't end on neighbor tiles
            foreach (var list in chipLists) { ShuffleChip(list.Value, random, gameState.CyrevioGameState); ShuffleChip(list.Value, random, gameState.CyrevioGameState); }

            // The desert pieces now carry their shuffled positions, so the robber follows where a
            // desert landed.
            if (moveRobber) { PlaceRobberOnValidField(deserts, gameState.CyrevioGameState, chipLists); }

            //Shuffle Harbors and move to new position
            List<PositionedGamePiece> harbors = new List<PositionedGamePiece>(BoardQuery.GetGamePiecesOfTypeHarbor(gameState.CyrevioGameState).Values);
            ShuffleHarbors(ref harbors, random);

            // Create if isles have cluster and save new Group number in tiles
            CreateIslandClusters(landLists, gameState.CyrevioGameState);

            // Shuffle Treasures
            ShuffleTreasures(gameState.CyrevioGameState, random);
        }




        /// <summary>
        /// Separate land tiles on their Islands
        /// </summary>
        private static Dictionary<int, List<PositionedGamePiece>> GetSortedLandTiles(CyrevioGameState gameState)
        {
            Dictionary<FacePosition, PositionedGamePiece> tiles = BoardQuery.GetGamePiecesOfTypeTile(gameState);
            Dictionary<int, List<PositionedGamePiece>> groups = new Dictionary<int, List<PositionedGamePiece>>();
            // Save all landTiles in a list and split Tiles on there Islands in seperate lists
            foreach (PositionedGamePiece piece in tiles.Values)
            {
                // Fog tiles are left out entirely, so they neither move nor have their GroupNumber
                // reset.
                if (piece.Piece.AsTile.HasFog == true) { continue; }

                int groupNumber = piece.Piece.AsTile.ShuffleGroupNumber ?? 0;
                // Water without a shuffle group, or in group 0, is skipped. Water with a nonzero
                // shuffle group is shuffled with the land.
                if (piece.Piece.AsTile.Type == TileTypes.Water && groupNumber == 0) { continue; }

                if (!groups.ContainsKey(groupNumber))
                {
                    groups.Add(groupNumber, new List<PositionedGamePiece>());
                }
                groups[groupNumber].Add(piece);

                // A null or non-negative GroupNumber is reset to 0. Negative values are kept, and
                // CreateIslandClusters later skips those tiles.
                if ((piece.Piece.AsTile.GroupNumber ?? 0) >= 0)
                {
                    piece.Piece.AsTile.GroupNumber = 0;
                }
            }
            return groups;
        }
        private static Dictionary<int, List<PositionedGamePiece>> GetStartIslandLandTiles(CyrevioGameState gameState)
        {
            var list = BoardQuery.GetAllStartLandTiles(gameState, true);
            return new Dictionary<int, List<PositionedGamePiece>> { { 0, list } };
        }

        /// <summary>
        /// Seperate Tiles on their Islands (including Fog-Tiles)
        /// </summary>
        private static Dictionary<int, List<PositionedGamePiece>> GetSortedLandTilesWithFog(CyrevioGameState gameState)
        {
            Dictionary<FacePosition, PositionedGamePiece> tiles = BoardQuery.GetGamePiecesOfTypeTile(gameState);
            Dictionary<int, List<PositionedGamePiece>> groups = new Dictionary<int, List<PositionedGamePiece>>();
            // Save all tiles in a list and split Tiles on there Islands in seperate lists
            foreach (PositionedGamePiece piece in tiles.Values)
            {
                // Like GetSortedLandTiles, but fog tiles are included and GroupNumber is not
                // reset.
                int groupNumber = piece.Piece.AsTile.ShuffleGroupNumber ?? 0;
                if (piece.Piece.AsTile.Type == TileTypes.Water && groupNumber == 0) { continue; }

                if (!groups.ContainsKey(groupNumber))
                {
                    groups.Add(groupNumber, new List<PositionedGamePiece>());
                }
                groups[groupNumber].Add(piece);
            }
            return groups;
        }

        private static Dictionary<int, List<PositionedGamePiece>> GetSortedTiles(CyrevioGameState gameState)
        {
            Dictionary<FacePosition, PositionedGamePiece> tiles = BoardQuery.GetGamePiecesOfTypeTile(gameState);
            Dictionary<int, List<PositionedGamePiece>> groups = new Dictionary<int, List<PositionedGamePiece>>();
            // Save all tiles in a list and split Tiles on there Islands in seperate lists
            foreach (PositionedGamePiece piece in tiles.Values) 
            {
                // Every tile is included, even water in group 0. Tiles without a shuffle group go
                // to key 0.
                int groupNumber = piece.Piece.AsTile.ShuffleGroupNumber ?? 0;
                if (!groups.ContainsKey(groupNumber))
                {
                    groups.Add(groupNumber, new List<PositionedGamePiece>());
                }
                groups[groupNumber].Add(piece);
            }
            return groups;
        }

        private static Dictionary<int, List<PositionedGamePiece>> GetSortedValueChips(Dictionary<int, List<PositionedGamePiece>> landLists, CyrevioGameState gameState)
        {
            // Groups without any chip get no entry.
            var chipLists = new Dictionary<int, List<PositionedGamePiece>>(); // The key shows to which group the piece belongs

            // Get all chips for every land list
            foreach (var list in landLists)
            {
                int key = list.Key;

                foreach (PositionedGamePiece piece in list.Value)
                {
                    PositionedGamePiece chip = BoardQuery.GetValueChipAt(gameState, piece.Position.AsFacePos);
                    if (chip != null)
                    {
                        // Add a new list if there is none
                        if (!chipLists.ContainsKey(key)) { chipLists.Add(key, new List<PositionedGamePiece>()); }
                        chipLists[key].Add(chip);
                    }
                } 
            }
            return chipLists;
        }

        private static void FindAllTilesOfType(Dictionary<int, List<PositionedGamePiece>> landLists,
            out List<PositionedGamePiece> gamePieceList, out List<HexGridPosition> positionList, TileTypes checkType)
        {
            gamePieceList = new List<PositionedGamePiece>();
            positionList = new List<HexGridPosition>();

            // Get all tiles of type per Island
            foreach (var list in landLists)
            {
                foreach (PositionedGamePiece piece in list.Value)
                {
                    if (piece.Piece.AsTile.Type == checkType)
                    {
                        gamePieceList.Add(piece);
                        // Copies keep the pre-shuffle positions, while tiles exchange their
                        // Position objects during ShuffleLand.
                        positionList.Add(piece.Position.Copy());
                    }
                }
            }
        }


        /// <summary>
        /// Shuffles by exchanging positions between pieces. The list order itself never changes, so
        /// each list entry is still the same piece.
        /// </summary>
        public static void ShuffleLand(List<PositionedGamePiece> list, FastRandom rng, CyrevioGameState gameState)
        {
            int unshuffledCount = list.Count;
            while (unshuffledCount > 1) // pick a random piece from the unordered list and move to the beginning
            {
                unshuffledCount--;  // only pick from elements at the back

                // random index between 0 and unshuffledCount
                int randomIndex = (int)rng.Next(unshuffledCount + 1);

                HexGridPosition temp = list[randomIndex].Position;
                list[randomIndex].Position = list[unshuffledCount].Position;
                list[unshuffledCount].Position = temp;

                // we directly also need to move this in the board list
                BoardOperations.SwapTiles(list[randomIndex], list[unshuffledCount], gameState);
            }
        }

        /// <summary>
        /// Moves Value Chips to random position in its own group
        /// </summary>
        public static void ShuffleChip(List<PositionedGamePiece> list, FastRandom random, CyrevioGameState gameState)
        {
            // Starts at the last index and stops above 1, so lists of 2 or fewer chips are never
            // shuffled. An empty list gives -1 and skips the loop.
            int unshuffledCount = list.Count - 1;
            int failedAttempts = 0;
            while (unshuffledCount > 1)
            {
                // Get Random position to swap with
                int randomIndex = random.Next(list.Count);

                // Check if random position is valid (free from other chips) and only then change valueChips
                bool isValidPosition = true;
                // A 2 or 12 may not end next to another 2 or 12, and a 6 or 8 not next to another
                // 6 or 8. The chip's own tile is ignored, since after the swap it holds the other
                // chip.
                if (list[unshuffledCount].Piece.AsValueChip.Value == ValueChipTypes.N2 || list[unshuffledCount].Piece.AsValueChip.Value == ValueChipTypes.N12)
                {
                    isValidPosition = CheckIfPositionIsValid(gameState, list[randomIndex].Position.AsFacePos, ValueChipTypes.N2, ValueChipTypes.N12, list[unshuffledCount].Position.AsFacePos);
                }
                else if (list[unshuffledCount].Piece.AsValueChip.Value == ValueChipTypes.N6 || list[unshuffledCount].Piece.AsValueChip.Value == ValueChipTypes.N8)
                {
                    isValidPosition = CheckIfPositionIsValid(gameState, list[randomIndex].Position.AsFacePos, ValueChipTypes.N6, ValueChipTypes.N8, list[unshuffledCount].Position.AsFacePos);
                }

                if (isValidPosition)
                {
                    // The same rule applies to the chip moving the other way into the vacated
                    // spot.
                    if (list[randomIndex].Piece.AsValueChip.Value == ValueChipTypes.N2 || list[randomIndex].Piece.AsValueChip.Value == ValueChipTypes.N12)
                    {
                        isValidPosition = CheckIfPositionIsValid(gameState, list[unshuffledCount].Position.AsFacePos, ValueChipTypes.N2, ValueChipTypes.N12, list[randomIndex].Position.AsFacePos);
                    }
                }
                if (isValidPosition)
                {
                    if (list[randomIndex].Piece.AsValueChip.Value == ValueChipTypes.N6 || list[randomIndex].Piece.AsValueChip.Value == ValueChipTypes.N8)
                    {
                        isValidPosition = CheckIfPositionIsValid(gameState, list[unshuffledCount].Position.AsFacePos, ValueChipTypes.N6, ValueChipTypes.N8, list[randomIndex].Position.AsFacePos);
                    }
                }

                // switch chips inside their list and in gameState if it is valid
                if (isValidPosition)
                {
                    BoardOperations.SwapValueChips(list[unshuffledCount].Position, list[randomIndex].Position, gameState);
                    unshuffledCount--;
                    failedAttempts = 0;
                }
                else if (++failedAttempts >= list.Count)
                {
                    // no valid swap found for this chip, keep it in place
                    unshuffledCount--;
                    failedAttempts = 0;
                }
            }
        }

        /// <summary>
        /// Shuffle the Harbors all over the Island. No harbors will change their tile
        /// </summary>
        public static void ShuffleHarbors(ref List<PositionedGamePiece> list, FastRandom rng)
        {
            int unshuffledCount = list.Count;
            while (unshuffledCount > 1) // pick a random piece from the unordered list and move to the beginning
            {
                unshuffledCount--;  // only pick from elements at the back

                // random index between 0 and unshuffledCount
                int randomIndex = (int)rng.Next(unshuffledCount + 1);

                HarborType swapItem = list[randomIndex].Piece.AsHarbor.HarborTypeValue;
                list[randomIndex].Piece.AsHarbor.HarborTypeValue = list[unshuffledCount].Piece.AsHarbor.HarborTypeValue;
                list[unshuffledCount].Piece.AsHarbor.HarborTypeValue = swapItem;
            }
        }


        /// <summary>
        /// Moves robber on the first desert, or on a 2 or 12 chip if there is no desert
        /// </summary>
        private static void PlaceRobberOnValidField(List<PositionedGamePiece> deserts, CyrevioGameState gameState, Dictionary<int, List<PositionedGamePiece>> chipLists)
        {
            PositionedGamePiece robber = BoardQuery.GetRobberTile(gameState);
            if (deserts.Count > 0)
            {
                // deserts[0] is the first desert of the first group, at its shuffled position.
                robber.Position = deserts[0].Position.Copy();
            }
            else
            {
                // With no desert and no 2 or 12 chip, the robber stays where it is.
                HexGridPosition validPosition = robber.Position;
                foreach (var list in chipLists)
                {
                    foreach (var item in list.Value)
                    {
                        if (item.Piece.AsValueChip.Value == ValueChipTypes.N2 || item.Piece.AsValueChip.Value == ValueChipTypes.N12)
                        {
                            validPosition = item.Position;
                            // This break only ends the inner loop. The result is therefore the
                            // first 2 or 12 of the last group that has one.
                            break;
                        }
                    }
                }
                robber.MoveToPosition(validPosition.Copy());
            }
        }

        private static void PlaceRobberOnDesert(CyrevioGameState gameState)
        {
            Dictionary<FacePosition, PositionedGamePiece> tiles = BoardQuery.GetGamePiecesOfTypeTile(gameState);
            PositionedGamePiece desert = null;
            foreach (PositionedGamePiece piece in tiles.Values)
            {
                if (piece.Piece.AsTile.Type == TileTypes.Desert)
                {
                    desert = piece;
                    break;
                }
            }
            // Without any desert the robber is left untouched.
            if (desert != null)
            {
                PositionedGamePiece robber = BoardQuery.GetRobberTile(gameState);
                robber.MoveToPosition(desert.Position.Copy());
            }
        }

        /// <summary>
        /// If there is a positon without a ValueChip and it is not in the original list, move a chip to that position
        /// </summary>
        private static void MoveChipsFromInvalidPlace(List<PositionedGamePiece> tilesWithoutChip, List<HexGridPosition> originalTilesWithoutChip, CyrevioGameState gameState)
        {
            // tilesWithoutChip holds the desert (or water) pieces at their new positions. One that
            // landed on a spot that had no chip before needs no move.
            foreach (PositionedGamePiece wrongPiece in tilesWithoutChip)
            {
                if (originalTilesWithoutChip.Contains(wrongPiece.Position)) { continue; }

                PositionedGamePiece chip = BoardQuery.GetValueChipAt(gameState, wrongPiece.Position.AsFacePos);

                HexGridPosition validPosition = wrongPiece.Position;
                // The target is the first originally chipless spot now holding a tile other than
                // desert or water. If none exists, validPosition stays the piece's own position.
                foreach (HexGridPosition pos in originalTilesWithoutChip)
                {
                    PositionedGamePiece p = BoardQuery.GetTileAt(pos.AsFacePos, gameState);
                    if (p.Piece.AsTile.Type != TileTypes.Desert && p.Piece.AsTile.Type != TileTypes.Water)
                    {
                        validPosition = pos;
                        break;
                    }
                }

                BoardOperations.MoveValueChip(gameState, chip, validPosition);
                // The used spot is consumed, so the next displaced chip gets a different one.
                originalTilesWithoutChip.Remove(validPosition);
            }
        }

        /// <summary>
        /// Checks the neighbors of a position if a certain number or numbers are around (extra param)
        /// </summary>
        private static bool CheckIfPositionIsValid(CyrevioGameState gameState, FacePosition checkPosition, ValueChipTypes checkValue1, ValueChipTypes checkValue2, FacePosition ignorePosition)
        {
            FacePosition[] neighbors = checkPosition.GetNeighbors();

            foreach (FacePosition position in neighbors)
            {
                // The skipped position is where the moving chip comes from; after the swap it
                // holds the other chip.
                if (position.Equals(ignorePosition)) { continue; }

                PositionedGamePiece piece = BoardQuery.GetValueChipAt(gameState, position);
                // Off-board or chipless neighbors never block a position.
                if (piece != null)
                {
                    if (piece.Piece.AsValueChip.Value == checkValue1 || piece.Piece.AsValueChip.Value == checkValue2)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// All islands are checked for aggregations of tiles. Tiles that are in contact with others will be labled as one cluster
        /// </summary>
        private static void CreateIslandClusters(Dictionary<int, List<PositionedGamePiece>> landLists, CyrevioGameState gameState)
        {
            List<List<PositionedGamePiece>> islandClusterCollection = new List<List<PositionedGamePiece>>();

            // Seperate Islands by Groups
            foreach (var group in landLists)
            {
                // Create empty list for every tiles in an Island
                foreach (PositionedGamePiece tile in group.Value)
                {
                    // Negative-group tiles and water are not clustered and keep their GroupNumber.
                    if (tile.Piece.AsTile.GroupNumber < 0) { continue; }
                    if (tile.Piece.AsTile.Type == TileTypes.Water) { continue; }

                    // Get all tiles in the Island without water
                    bool isPartOfGroup = CheckNeighborsForCluster(tile, islandClusterCollection, gameState); // Checks neighbors if tile is already in a cluster list

                    if (!isPartOfGroup)
                    {
                        islandClusterCollection.Add(new List<PositionedGamePiece> { tile });
                    }
                }
            }

            // Change the numbers of every group to save it in the tiles
            int groupNumber = 1;
            foreach (var cluster in islandClusterCollection)
            {
                foreach (PositionedGamePiece tile in cluster)
                {
                    // Clusters are numbered from 1 in creation order; merged clusters were removed
                    // before this runs.
                    tile.Piece.AsTile.GroupNumber = groupNumber;
                }
                groupNumber++;
            }
        }

        /// <summary>
        /// Checks if neighbor tiles are already part of a cluster and merges those clusters or adds the tiles to an existing cluster 
        /// If no neighbors are part of any cluster, the function returns false
        /// </summary>
        private static bool CheckNeighborsForCluster(PositionedGamePiece tile, List<List<PositionedGamePiece>> islandClusterCollection, CyrevioGameState gameState)
        {
            bool isPartOfGroup = false;
            List<PositionedGamePiece> correctGroup = null;
            var neighbors = tile.Position.AsFacePos.GetNeighbors(); // Get Neighbors

            foreach (FacePosition position in neighbors) // Check Neighbors
            {
                // Get all tiles of neighbor
                PositionedGamePiece neighbor = BoardQuery.GetTileAt(position, gameState);
                if (neighbor == null) { continue; }
                if (neighbor.Piece.AsTile.Type == TileTypes.Water) { continue; }

                if (IsInGroup(neighbor, islandClusterCollection))
                {
                    // If this is the first result then we save the group
                    if (!isPartOfGroup)
                    {
                        isPartOfGroup = true;
                        // The tile joins the cluster of its first clustered neighbor.
                        correctGroup = FindGroup(neighbor, islandClusterCollection);
                        correctGroup.Add(tile);
                    }
                    // If there was already a result before: Then we merge the two groups and add the tile (merged)
                    else if (!correctGroup.Contains(neighbor))
                    {
                        List<PositionedGamePiece> secondGroup = FindGroup(neighbor, islandClusterCollection);
                        correctGroup.AddRange(secondGroup); // Merge
                        islandClusterCollection.Remove(secondGroup); // Delete the second group
                    }
                }
            }
            return isPartOfGroup;
        }

        /// <summary>
        /// Checks if a tile is already in a cluster or not
        /// </summary>
        private static bool IsInGroup(PositionedGamePiece tile, List<List<PositionedGamePiece>> groups)
        {
            foreach (List<PositionedGamePiece> group in groups)
            {
                if (group.Contains(tile))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds a group based off a tile inside that group
        /// </summary>
        private static List<PositionedGamePiece> FindGroup(PositionedGamePiece tile, List<List<PositionedGamePiece>> groups)
        {
            foreach (List<PositionedGamePiece> group in groups)
            {
                if (group.Contains(tile))
                {
                    return group;
                }
            }
            return null;
        }

        // ================ TREASURES ==============

        private static void ShuffleTreasures(CyrevioGameState gameState, FastRandom rand)
        {
            Dictionary<HexGridPosition, PositionedGamePiece> treasures = BoardQuery.GetGamePiecesOfTypeTreasure(gameState);

            if(treasures.Count > 0)
            {
                Dictionary<int, List<PositionedGamePiece>> islandTiles = GetSortedTiles(gameState); // Iterate through tiles in island x

                var changeTreasures = new List<PositionedGamePiece>();
                foreach (PositionedGamePiece piece in treasures.Values)
                {
                    // Every treasure is cleared first so none blocks its own new placement. The
                    // do-while relies on an empty position not being valid.
                    piece.Position = HexGridPosition.CreateEmpty();
                    changeTreasures.Add(piece); 
                }
                treasures.Clear();

                foreach (PositionedGamePiece piece in changeTreasures)
                {
                    // Get list with tiles of the treasure's group
                    var tileList = islandTiles[piece.Piece.AsTreasure.ShuffleGroupNumber ?? 1];
                    
                    // There is no attempt limit: the loop ends only once some corner in the group
                    // passes IsValidTreasurePosition.
                    do // Use this code untill valid position is found
                    {
                        // Get random tile position in Island lists
                        PositionedGamePiece tile = tileList[rand.Next(tileList.Count())];

                        // Get one of six corners
                        CornerPosition randomCorner = tile.Position.AsFacePos.GetCorners()[rand.Next(6)];
                        HexGridPosition treasurePos = new HexGridPosition(randomCorner);
                        // If corner not occupied set valid Position
                        if (IsValidTreasurePosition(treasurePos, gameState))
                        {
                            piece.MoveToPosition(treasurePos);
                            // Added to the board at once, so later treasures see it in
                            // IsValidTreasurePosition.
                            BoardOperations.AddTreasure(gameState, piece);
                        }
                    } while(!piece.Position.IsValid());
                }
            }
        }

        /// <summary>
        /// A corner is valid only if it is free and no adjacent corner holds a treasure, so two
        /// treasures never sit on neighboring corners.
        /// </summary>
        private static bool IsValidTreasurePosition(HexGridPosition treasurePosition, CyrevioGameState gameState)
        {
            // Check if corner has treasure already
            PositionedGamePiece piece = BoardQuery.GetTreasureAtPosition(gameState, treasurePosition);
            if(piece != null) { return false; }

            // Check if position has neighbors with treasure
            CornerPosition[] neighbors = treasurePosition.AsCornerPos.GetNeighbors();
            foreach (var neighbor in neighbors)
            {
                piece = BoardQuery.GetTreasureAtPosition(gameState, new HexGridPosition(neighbor));
                if (piece != null) { return false; }
            }
            return true;
        }
    }
}
