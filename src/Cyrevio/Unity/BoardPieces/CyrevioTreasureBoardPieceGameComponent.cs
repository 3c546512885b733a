/*
 * Board piece that reports itself as a treasure, carrying a treasure type and a shuffle group
 * number that defaults to 1.
 */
namespace Cyrevio.Unity.BoardPieces
{
    using UnityEngine;

    using Cyrevio.GameLogic.Model;

    public class CyrevioTreasureBoardPieceGameComponent : BoardPiece
    {
        public TreasureType treasureType;

        public int shuffleGroup = 1;

        public override GamePieceType BoardPieceType
        {
            get
            {
                return GamePieceType.Treasure;
            }
        }
    }
}
