/*
 * Chooses, for the Inventor progress card, a number chip to move away and one to bring in.
 * CrappyChip looks among tiles numbered 3 or 11 and scores them by the buildings on their corners.
 * CoolChip looks among tiles numbered 5 or 9 that have a positive disturbance factor. Both scan
 * the board on first access and cache their pick. The constructor plays the card only when both
 * picks exist, and SetupAction reuses them to fill the action's position and chips.
 */
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
	public class InventorCard : ProgressCard
	{
		private FacePosition crappyChip;
		private FacePosition coolChip;

		public InventorCard(CyrevioPlayerDataCache aiData) : base(aiData)
		{
			ShouldPlay = CrappyChip != null && CoolChip != null;
			DecisionNr = ShouldPlay ? 16 : -6;
			Type = ProgressCardType.Inventor;
			SequenceNr = 180;
		}


		private FacePosition CrappyChip
		{
			get
			{
				// Only a non-null pick is cached, so if no tile qualifies the scan runs again on
				// every access.
				if (crappyChip == null)
				{
					ChooseHighest<FacePosition> highestFactor = new ChooseHighest<FacePosition>(null);
					foreach (PositionedGamePiece tile in CyrevioBoardBridge.GetAllTiles(AIData.GameState))
					{
						FacePosition facePosition = tile.Position.AsFacePos;
						ValueChipTypes currentNumberChip = CyrevioBoardBridge.GetNumberChipFromTile(AIData.GameState, facePosition);
						if (currentNumberChip == ValueChipTypes.N3 || currentNumberChip == ValueChipTypes.N11)	// Chips that should be avoided
						{
							int goodProd = 0;
							int malProd = 0;
							foreach (CornerPosition corner in facePosition.GetCorners())
							{
								PositionedGamePiece building = CyrevioBoardBridge.GetBuildingAtPosition(AIData.GameState, corner);
								if (building != null)
								{
									// Settlements count 1 and any other building counts 2. For
									// example, an own city and an opponent settlement on one
									// 3-tile give goodProd 2 and malProd 1.
									int productionValue = building.Piece.Type == GamePieceType.Settlement ? 1 : 2;
									if (building.Piece.OwnedByPlayer == AIData.PlayerId)
									{
										goodProd += productionValue;
									}
									else
									{
										malProd += productionValue;
									}
								}
							}
							// The AI's own production and the negated opponent production are
							// handed to ChooseHighest, whose Highest becomes the pick.
							highestFactor.Add(facePosition, goodProd, -malProd, double.MaxValue);
						}
					}
					crappyChip = highestFactor.Highest;
				}
				return crappyChip;
			}
		}

		private FacePosition CoolChip
		{
			get
			{
				if (coolChip == null)
				{
					ChooseHighest<FacePosition> highestFactor = new ChooseHighest<FacePosition>();
					foreach (PositionedGamePiece tile in CyrevioBoardBridge.GetAllTiles(AIData.GameState))
					{
						FacePosition facePosition = tile.Position.AsFacePos;
						ValueChipTypes currentNumberChip = CyrevioBoardBridge.GetNumberChipFromTile(AIData.GameState, facePosition);
						if (currentNumberChip == ValueChipTypes.N5 || currentNumberChip == ValueChipTypes.N9)	// Chips that should be preferred
						{
							double tileDisturbance = AIData.TileDisturbanceFactor.GetValueOrDefault(facePosition, 0);
							// Tiles without an entry default to 0. Like tiles with a zero or
							// negative factor, they never become candidates.
							if (tileDisturbance > 0)
							{
								highestFactor.Add(facePosition, tileDisturbance);
							}
						}
					}
					coolChip = highestFactor.Highest;
				}
				return coolChip;
			}
		}

		public override void SetupAction(ref CommonGameActionState action)
		{
			// Relies on both picks being non-null, which the constructor's ShouldPlay check
			// establishes. The selected piece is the chip now on the chosen 3 or 11 tile, and the
			// moved piece is the chip on the chosen 5 or 9 tile.
			action.CyrevioGameActionState.AsCandidates.SelectedPosition = CrappyChip.ToHexGridPosition;
			action.CyrevioGameActionState.AsCandidates.SelectedGamePiece = BoardQuery.GetValueChipAt(AIData.GameState, action.CyrevioGameActionState.AsCandidates.SelectedPosition.AsFacePos).Copy();
			action.CyrevioGameActionState.AsCandidates.MovedGamePiece = BoardQuery.GetValueChipAt(AIData.GameState, CoolChip.ToHexGridPosition.AsFacePos).Copy();
		}
	};
}
