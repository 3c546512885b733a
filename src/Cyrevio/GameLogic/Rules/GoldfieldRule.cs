/*
 * Works out which gold tiles pay a player on the current dice roll and how many free resource
 * choices each gives, then credits the resources the player picked. CreateGoldState wraps the
 * result of GetGoldTileAmountPerPlayer in an action state. IsValid rejects the state when that
 * result is null, which happens when no building touches a matching gold tile. Apply adds each
 * entry's ChosenResources to the player's inventory.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
    public static class GoldfieldRule
    {
        public static GoldfieldChooseResources_GameActionState CreateGoldState(CyrevioGameState gameState, int playerId)
        {
            var returnState = GoldfieldChooseResources_GameActionState.CreateEmpty();
            returnState.GoldFields = GetGoldTileAmountPerPlayer(gameState, playerId);
            return returnState;
        }

        /// <summary>
        /// Returns null, not an empty dictionary, when nothing qualifies. For each of the player's
        /// buildings it checks each listed position, skipping the robber's face, and counts a face
        /// that is a gold tile whose value chip equals ResourceDiceSum.
        /// </summary>
        public static Dictionary<HexGridPosition, ResourcesToChoose_GameActionState> GetGoldTileAmountPerPlayer(CyrevioGameState gameState, int playerId)
        {
            Dictionary<HexGridPosition, ResourcesToChoose_GameActionState> goldFields = null;

            int resourceDiceSum = gameState.Match.ResourceDiceSum;

            List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildingsByPlayer(gameState, playerId);

            var robberTile = BoardQuery.GetRobberTile(gameState);

            foreach (PositionedGamePiece building in buildings)
            {
                // A building whose type is not Settlement yields 2 choices, and a Settlement
                // yields 1.
                bool isSettlement = building.Piece.Type != GamePieceType.Settlement;
                int resourceAmount = isSettlement ? 2 : 1;



                foreach (HexGridPosition cornerPos in building.Position.AsCornerPos)
                {
                    if (robberTile.Position.HasSameFacePosition(cornerPos))
                    {
                        continue;
                    }


                    PositionedGamePiece valueChip = BoardQuery.GetValueChipAt(gameState, cornerPos.AsFacePos);
                    PositionedGamePiece tile = BoardQuery.GetTileAt(cornerPos.AsFacePos, gameState);

                    if (valueChip != null && tile != null && valueChip.Piece.AsValueChip.Value.ToInt() == resourceDiceSum && tile.Piece.AsTile.Type == TileTypes.Gold)
                    {
                        if (goldFields == null)
                        {
                            goldFields = new Dictionary<HexGridPosition, ResourcesToChoose_GameActionState>();
                        }

                        // Repeated keys add up: a key first added with 2 and then met again
                        // through a Settlement ends at 3.
                        if (!goldFields.ContainsKey(cornerPos))
                        {
                            ResourcesToChoose_GameActionState resources = ResourcesToChoose_GameActionState.CreateEmpty();
                            resources.ResourcesToChoose = resourceAmount;
                            goldFields.Add(cornerPos, resources);
                        }
                        else
                        {
                            goldFields[cornerPos].ResourcesToChoose += resourceAmount;
                        }
                    }
                }
            }

            return goldFields;
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState)
        {
            return !(actionState.CyrevioGameActionState.AsGoldfield.GoldFields == null);
        }

        /// <summary>
        /// Requires actionState.PlayerId to have a value. Each gold entry adds its ChosenResources
        /// to that player, and the flag is set once per entry.
        /// </summary>
        public static void Apply(CyrevioGameState gameState, CommonGameActionState actionState)
        {
            foreach (var goldField in actionState.CyrevioGameActionState.AsGoldfield.GoldFields)
            {
                var field = goldField.Value;
                gameState.Player[actionState.PlayerId.Value].Inventory.Resources.Add(field.ChosenResources);
                gameState.Player[actionState.PlayerId.Value].GainedResourcesLastRound = true;
            }
        }
    }
}
