/*
 * Handles value chips for an empty tile next to a newly placed path, and GetEmptyField finds that
 * tile from the path's corner neighbors. When ValueChipRule has a chip for it,
 * CreateValueChipState and ApplyChip place that chip and take it out of the chip list. When
 * GetValueChip returns None, CreateSelectChipState instead offers chips already on the board, and
 * ApplyChipSelection moves the one picked onto the empty tile. For a given empty field only one of
 * the two create methods returns a state, since they test opposite outcomes of the same
 * GetValueChip call.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Utilities;
using System.Collections.Generic;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Operations;

namespace Cyrevio.GameLogic.Rules
{
    public static class ReductionInResourcesRule
    {
        /// <summary>
        /// Returns the first empty tile found, in the order GetCornerNeighbors lists the corners,
        /// or null when there is no path or no empty tile.
        /// </summary>
        private static HexGridPosition GetEmptyField(CyrevioGameState gameState, PositionedGamePiece lastPlacedPathPiece)
        {
            if (lastPlacedPathPiece != null)
            {
                List<HexGridPosition> cornerNeigbors =
                    HexGridLinks.Instance.GetCornerNeighbors(lastPlacedPathPiece.Position.AsEdgePos);
                foreach (HexGridPosition cornerPos in cornerNeigbors)
                {
                    var tile = BoardQuery.GetEmptyTileFromCorner(cornerPos, gameState);
                    if (tile != null)
                    {
                        return tile.Position;
                    }
                }
            }

            return null;
        }

        private static List<HexGridPosition> GetValidChips(CyrevioGameState gameState, int playerId, HexGridPosition selectedField)
        {
            // The negated result of CheckIfPositionIsValid for N6 and N8 on the empty field is
            // passed to the calculator as includeRedAndBlue.
            bool includeRedAndBlue = !ValueChipRule.CheckIfPositionIsValid(gameState, selectedField.AsFacePos, ValueChipTypes.N6, ValueChipTypes.N8);
            var reductionRes = new ReductionInResourcesCalculator();
            reductionRes.Initialize(gameState, includeRedAndBlue, playerId);
            return reductionRes.GetChipList();
        }

        /// <summary>
        /// Returns null when there is no empty field or no chip is available for it.
        /// </summary>
        public static ReductionInResources_GameActionState CreateValueChipState(CyrevioGameState gameState, PositionedGamePiece lastPlacedPathPiece)
        {
            HexGridPosition emptyField = GetEmptyField(gameState, lastPlacedPathPiece);

            if (emptyField != null)
            {
                ValueChipTypes newValueChipNumber = ValueChipRule.GetValueChip(gameState, emptyField.AsFacePos);

                if (newValueChipNumber != ValueChipTypes.None)
                {
                    ReductionInResources_GameActionState returnActionState = ReductionInResources_GameActionState.CreateEmpty();
                    returnActionState.EmptyField = emptyField;
                    returnActionState.ValueChipNumber = newValueChipNumber;

                    return returnActionState;
                }
            }

            return null;
        }

        /// <summary>
        /// Pairs with CreateValueChipState: returns false for a null state or a None chip.
        /// </summary>
        public static bool HasValidChip(ReductionInResources_GameActionState asReductionInResources)
        {
            if (asReductionInResources == null)
            {
                return false;
            }

            if (asReductionInResources.ValueChipNumber == ValueChipTypes.None)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Puts the chip on the board and removes one chip of that number from the chip list, so
        /// the same state must not be applied twice.
        /// </summary>
        public static void ApplyChip(CyrevioGameState gameState, ReductionInResources_GameActionState state)
        {
            PositionedGamePiece valueChipPiece = GamePieceFactory.CreateValueChip(state.ValueChipNumber, state.EmptyField.AsFacePos);
            BoardOperations.AddValueChip(gameState, valueChipPiece);

            ValueChipRule.RemoveValueChipFromList(gameState, state.ValueChipNumber.ToInt());
        }

        /// <summary>
        /// Only builds a state when GetValueChip returns None for the empty field. ValueChipNumber
        /// is then None, and PossibleValueChips holds the positions offered by
        /// ReductionInResourcesCalculator.
        /// </summary>
        public static ReductionInResources_GameActionState CreateSelectChipState(CyrevioGameState gameState, PositionedGamePiece lastPlacedPathPiece, int playerId)
        {
            HexGridPosition emptyField = GetEmptyField(gameState, lastPlacedPathPiece);

            if (emptyField != null)
            {
                ValueChipTypes newValueChipNumber = ValueChipRule.GetValueChip(gameState, emptyField.AsFacePos);


                if (newValueChipNumber == ValueChipTypes.None)
                {
                    ReductionInResources_GameActionState returnActionState = ReductionInResources_GameActionState.CreateEmpty();
                    returnActionState.EmptyField = emptyField;
                    returnActionState.ValueChipNumber = newValueChipNumber;
                    returnActionState.PossibleValueChips = GetValidChips(gameState, playerId, emptyField);

                    return returnActionState;
                }
            }

            return null;
        }

        /// <summary>
        /// Requires at least one offered chip position.
        /// </summary>
        public static bool IsValidChipSelection(ReductionInResources_GameActionState state)
        {
            if (state == null)
            {
                return false;
            }

            if (state.PossibleValueChips == null)
            {
                return false;
            }

            if (state.PossibleValueChips.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// SelectedValueChip must be a face that carries a chip, and that chip moves onto
        /// EmptyField.
        /// </summary>
        public static void ApplyChipSelection(CyrevioGameState gameState, ReductionInResources_GameActionState state)
        {
            PositionedGamePiece valueChipToMove = BoardQuery.GetValueChipAt(gameState, state.SelectedValueChip.AsFacePos);

            BoardOperations.MoveValueChip(gameState, valueChipToMove, state.EmptyField);
        }
    }
}
