/*
 * Board piece that reports its type as Metropol; all other behaviour comes from BoardPiece.
 */
using Cyrevio.GameLogic.Model;

namespace Cyrevio.Unity.BoardPieces
{
    public class CyrevioMetropolisBoardPiece : BoardPiece
    {
        public override GamePieceType BoardPieceType
        {
            get { return GamePieceType.Metropol; }
        }
    }
}
