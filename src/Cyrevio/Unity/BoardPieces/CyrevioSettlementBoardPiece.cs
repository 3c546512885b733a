/*
 * Board piece that reports its type as Settlement; all other behaviour comes from BoardPiece.
 */
using Cyrevio.GameLogic.Model;

namespace Cyrevio.Unity.BoardPieces
{
    public class CyrevioSettlementBoardPiece : BoardPiece
    {
        public override GamePieceType BoardPieceType
        {
            get { return GamePieceType.Settlement; }
        }
    }
}
