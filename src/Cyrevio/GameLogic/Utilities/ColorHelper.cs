/*
 * Keeps a static map from player slot index to GameColor, built from a game state, and turns slot
 * indexes into HUD, button or game colors, with white as the fallback for unknown slots.
 * SetColorMapping rebuilds the map and raises OnColorMappingSet afterwards; Reset empties it.
 * Separately, it assigns colors to player ids for a new match: non-AI players keep their stored
 * color unless an earlier player already took it, and other players draw randomly from a pool
 * without black, white or any color a player picked.
 */
using Cyrevio.Unity.UI;
using Common.GameLogic.Model;
using Common.Net;
using System.Collections.Generic;
using UnityEngine;

namespace Cyrevio.GameLogic.Utilities
{
    public static class ColorHelper
    {
        /// <summary>
        /// Null until Reset or SetColorMapping runs; every lookup checks for null, so earlier calls
        /// get the fallback colors.
        /// </summary>
        private static Dictionary<int, GameColor> colorPlayerMapping = null;

        public static event System.Action OnColorMappingSet;

        public static void Reset()
        {
            colorPlayerMapping = new Dictionary<int, GameColor>();
        }

        /// <summary>
        /// Rebuilds the map from scratch. Without a ColorIdByPlayerId table, slots 0 to 3 all get
        /// black; otherwise each player state maps its SlotIdx to the color stored under its
        /// CommunicationId.
        /// </summary>
        public static void SetColorMapping(CommonGameState gameState)
        {
            colorPlayerMapping = new Dictionary<int, GameColor>();

            if (gameState.ColorIdByPlayerId == null)
            {
                colorPlayerMapping.Add(0, GameColor.Black);
                colorPlayerMapping.Add(1, GameColor.Black);
                colorPlayerMapping.Add(2, GameColor.Black);
                colorPlayerMapping.Add(3, GameColor.Black);
            }
            else
            {
                // build up dict from player states 
                foreach (CommonPlayerState playerState in gameState.CommonPlayerStates)
                {
                    // Black is used when the player's id has no entry in the color table.
                    GameColor playerColor = GameColor.Black;
                    int slotIdx = playerState.SlotIdx;

                    if (gameState.ColorIdByPlayerId.ContainsKey(playerState.CommunicationId))
                    {
                        playerColor = gameState.ColorIdByPlayerId[playerState.CommunicationId];
                    }

                    // Slot indexes must be unique, since Dictionary.Add throws on a duplicate key.
                    colorPlayerMapping.Add(slotIdx, playerColor);
                }
            }

            // Listeners are notified only after the whole map is rebuilt.
            if (OnColorMappingSet != null)
            {
                OnColorMappingSet();
            }
        }

        public static Color GetPlayerButtonColorBySlotId(int slotId)
        {
            if (colorPlayerMapping != null && colorPlayerMapping.ContainsKey(slotId))
            {
                GameColor playerColor = colorPlayerMapping[slotId];
                return CyrevioGameColor.AsHudButtonColor(playerColor);
            }

            return Color.white;
        }

        public static Color GetHudColorBySlotId(int slotId)
        {
            if (colorPlayerMapping != null && colorPlayerMapping.ContainsKey(slotId))
            {
                GameColor playerColor = colorPlayerMapping[slotId];
                return CyrevioGameColor.AsHudColor(playerColor);
            }

            return Color.white;
        }

        public static GameColor GetGameColorBySlotId(int slotId)
        {
            if (colorPlayerMapping != null && colorPlayerMapping.ContainsKey(slotId))
            {
                return colorPlayerMapping[slotId];
            }

            // Unknown slots give white here, while a known slot whose player had no color entry
            // holds black.
            return GameColor.White;
        }

        /// <summary>
        /// Builds the detail list with the local player first, then each AI id's details in list
        /// order, so the local player claims its color before any AI draws.
        /// </summary>
        public static Dictionary<string, GameColor> GenerateSinglePlayerColors(FastRandom rand, List<string> aiPlayerList)
        {
            // SinglePlayer
            List<PlayerDetails> detailsList = new List<PlayerDetails>() { CommonNetworking.Instance.LocalPlayer.Details };
            foreach (string playerId in aiPlayerList)
            {
                detailsList.Add(PlayerCollection.Instance.GetAiDetailsById(playerId));
            }

            return GeneratePlayerToColorDict(detailsList, rand);
        }

        public static Dictionary<string, GameColor> GeneratePlayerToColorDict(List<PlayerDetails> playerList, FastRandom rand)
        {
            Dictionary<string, GameColor> playerColors = new Dictionary<string, GameColor>();

            // Black and white are already left out of this pool.
            List<GameColor> availableColors = GetAvailablePlayerColors();

            // only supports fixed colors
            foreach (PlayerDetails player in playerList)
            {
                // Every player's stored color is taken out of the pool, AI players included, so
                // random draws avoid colors that players picked.
                GameColor color = (GameColor)player.PlayerColorIdx;
                if (availableColors.Contains(color))
                {
                    availableColors.Remove(color);
                }
            }

            // get color-id for all players 
            foreach (PlayerDetails player in playerList)
            {
                GameColor color = (GameColor)player.PlayerColorIdx;
                // AI players draw a random pool entry; for a pool of four colors rand.Next(4)
                // gives an index from 0 to 3.
                color = player.IsAiPlayer() ? availableColors[rand.Next(availableColors.Count)] : color;

                if (playerColors.ContainsValue(color))
                {
                    // A repeat color, for example two players who stored the same color, is
                    // replaced by a fresh random draw from the pool.
                    color = availableColors[rand.Next(availableColors.Count)]; // Reserve-Backup as AI can have same color as player here
                }

                // Removing the assigned color keeps it out of later draws, so draws after this one
                // differ from it.
                if (availableColors.Contains(color))
                {
                    availableColors.Remove(color);
                }

                // Player ids must be unique, since Add throws on a duplicate key.
                playerColors.Add(player.Id, color);
            }

            return playerColors;
        }

        /// <summary>
        /// Returns a new list on each call, so callers can remove entries without affecting other
        /// calls.
        /// </summary>
        public static List<GameColor> GetAvailablePlayerColors()
        {
            GameColor[] allColors = (GameColor[])System.Enum.GetValues(typeof(GameColor));
            List<GameColor> availableColors = new List<GameColor>(allColors);
            availableColors.Remove(GameColor.Black);
            availableColors.Remove(GameColor.White);
            return availableColors;
        }
    }
}
