/*
 * Describes where a game piece sits: on a hex grid cell, in a numbered slot of a build menu group,
 * or nowhere yet. Each constructor sets CurrentArea to match the data it receives, and value
 * equality plus a matching hash over all four properties make positions with the same area, hex,
 * menu group and slot compare equal.
 */
using Cyrevio.GameLogic.Model;
using System;

namespace Cyrevio.GamePieceManagement
{
    /// <summary>
    /// pos.HexPosition is never null.
    /// </summary>
    public class BoardPosition : IEquatable<BoardPosition>
    {
        public HexGridPosition HexPosition { get; private set; }
        public GamePieceType BuildMenuGroup { get; private set; }
        public int SlotIdx { get; private set; }
        public BoardArea CurrentArea { get; private set; }

        /// <summary>
        /// Starts as not positioned, with HexPosition set to face (0,0) instead of null to keep the
        /// class rule; SlotIdx stays 0.
        /// </summary>
        public BoardPosition()
        {
            this.HexPosition = new HexGridPosition(new FacePosition(0, 0));
            this.BuildMenuGroup = GamePieceType.Undefined;
            this.CurrentArea = BoardArea.NOT_POSITIONED;
        }

        /// <summary>
        /// A build menu position gets its hex from CreateEmpty; only the group and slot distinguish
        /// such positions.
        /// </summary>
        public BoardPosition(GamePieceType menuGroup, int slotIdx = 0)
        {
            this.HexPosition = HexGridPosition.CreateEmpty();
            this.BuildMenuGroup = menuGroup;
            this.SlotIdx = slotIdx;
            this.CurrentArea = BoardArea.BUILD_MENU;
        }

        /// <summary>
        /// A null pos gives the same state as the default constructor; in both branches SlotIdx
        /// stays 0.
        /// </summary>
        public BoardPosition(HexGridPosition pos)
        {
            if (pos == null)
            {
                this.CurrentArea = BoardArea.NOT_POSITIONED;
                this.HexPosition = new HexGridPosition(new FacePosition(0, 0));
            }
            else
            {
                this.CurrentArea = BoardArea.HEX_GRID;
                this.HexPosition = pos;
            }
            this.BuildMenuGroup = GamePieceType.Undefined;
        }

        public override bool Equals(object obj)
        {
            var other = obj as BoardPosition;

            return Equals(other);
        }

        /// <summary>
        /// Folds the same four values Equals compares, multiplying by 397 between steps; unchecked
        /// lets the product wrap on overflow instead of throwing in a checked build.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = 0;
                hashCode = (hashCode * 397) ^ CurrentArea.GetHashCode();
                hashCode = (hashCode * 397) ^ BuildMenuGroup.GetHashCode();
                hashCode = (hashCode * 397) ^ (HexPosition == null ? 0 : HexPosition.GetHashCode());
                hashCode = (hashCode * 397) ^ SlotIdx.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Reached with null from Equals(object) when obj is not a BoardPosition, which then yields
        /// false; the comparison relies on other.HexPosition being non-null.
        /// </summary>
        public bool Equals(BoardPosition other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return other.CurrentArea == CurrentArea
            && other.HexPosition.Equals(HexPosition)
            && other.BuildMenuGroup == BuildMenuGroup
            && other.SlotIdx == SlotIdx;
        }
    }
}
