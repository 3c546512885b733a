/*
 * Board piece that reports its type as Road; all other behaviour comes from BoardPiece.
 */
using Cyrevio.GameLogic.Model;

namespace Cyrevio.Unity.BoardPieces
{
    public class CyrevioRoadBoardPiece : BoardPiece
    {
        public override GamePieceType BoardPieceType
        {
            get { return GamePieceType.Road; }
        }
    }
}
