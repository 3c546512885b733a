/*
 * Ties a game piece's board position to its Unity transform in both directions.
 * SnapWorldSpacePosition places the transform from the stored position, and also rotates it for
 * edges. UpdateGamePosition reads the transform back into a new position. Every assignment to
 * BoardPosition renames the GameObject and raises OnBoardPositionChanged. On destruction the piece
 * removes itself from the GamePieceManager list if it is listed there.
 */
using System;
using Cyrevio.GamePieceManagement;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using UnityEngine;
using UnityGameBase;

namespace Cyrevio.Unity.Components
{
	public class GamePieceComponent : GameComponent<GameRoot>
	{
		public event Action<GamePieceComponent> OnBoardPositionChanged;
		/// <summary>
		/// Starts as an empty position, so the getter is non-null until something assigns null.
		/// </summary>
		BoardPosition boardPosition = new BoardPosition();

		public virtual GamePieceType BoardPieceType
		{
			get { return GamePieceType.Undefined; }

		}

		void OnDestroy()
		{
			if(GamePieceManager.Instance != null && GamePieceManager.Instance.ExistInList (this))
			GamePieceManager.Instance.RemoveGamePiece (this);
		}

		public BoardPosition BoardPosition
		{
			get { return boardPosition; }
			set
			{
		
				boardPosition = value;
				// The name always holds the area and piece type; board pieces append the hex
				// position, and build-menu pieces append the group and slot index.
				this.name = this.BoardPosition.CurrentArea + " :: "+ BoardPieceType.ToString();
				if(BoardPosition.CurrentArea==BoardArea.BOARD)
					this.name += " :: " + BoardPosition.HexPosition;
				else if(this.BoardPosition.CurrentArea==BoardArea.BUILD_MENU)
					this.name += " :: " + this.BoardPosition.BuildMenuGroup + ", slot: "+this.BoardPosition.SlotIdx;
				// Raised on every assignment, even of an equal value, and only after the name is
				// updated.
				if (OnBoardPositionChanged != null)
					OnBoardPositionChanged (this);
			}
		}

		public void SnapWorldSpacePosition(bool useUpdateAfterSnap = false)
		{

			// Only edge positions also set rotation; an unmatched type leaves the transform
			// unchanged.
			switch (BoardPosition.HexPosition.PosType)
			{
				case HexGridPositionType.Face:
				transform.position = HexGridWorldSpace.GetWorldPosition(BoardPosition.HexPosition.AsFacePos);
					break;
				case HexGridPositionType.Edge:
				transform.position = HexGridWorldSpace.GetWorldPosition(BoardPosition.HexPosition.AsEdgePos);
				transform.rotation = HexGridWorldSpace.GetEdgeRotation(BoardPosition.HexPosition.AsEdgePos);
					break;
				case HexGridPositionType.Corner:
				transform.position = HexGridWorldSpace.GetWorldPosition(BoardPosition.HexPosition.AsCornerPos);
					break;
				default:
					break;
			}
			if (useUpdateAfterSnap)
				UpdateAfterSnap();
		}

		protected virtual void UpdateAfterSnap()
		{
			//Implement this in children.

		}

		public void UpdateGamePosition()
		{
			if (BoardPosition == null)
				BoardPosition = new BoardPosition();
			// The face, edge and corner branches replace BoardPosition through the setter, which
			// renames and notifies; only the default branch keeps this cleared position.
			BoardPosition.HexPosition.AsFacePos = null;
			BoardPosition.HexPosition.AsEdgePos = null;
			BoardPosition.HexPosition.AsCornerPos = null;
			switch (BoardPosition.HexPosition.PosType)
			{
				case HexGridPositionType.Face:
					SetFacePosition();
					break;
				case HexGridPositionType.Edge:
					SetEdgePosition();
					break;
				case HexGridPositionType.Corner:
					SetCornerPosition();
					break;
				default:
					break;
			}
			BoardPosition.HexPosition.Sort();
		}

		void SetFacePosition()
		{
			BoardPosition = new BoardPosition(new HexGridPosition(HexGridWorldSpace.GetFacePosition(transform.position)));
		}

		void SetEdgePosition()
		{
			BoardPosition = new BoardPosition(new HexGridPosition(HexGridWorldSpace.GetEdgePosition(transform.position)));
		}
		void SetCornerPosition()
		{
			BoardPosition = new BoardPosition(new HexGridPosition(HexGridWorldSpace.GetCornerPosition(transform.position)));
		}
	}


}
