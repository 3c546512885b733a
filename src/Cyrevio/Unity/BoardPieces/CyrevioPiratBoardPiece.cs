/*
 * Board piece that reports its type as Pirat; all other behaviour comes from BoardPiece.
 */
using Cyrevio.GameLogic.Model;

namespace Cyrevio.Unity.BoardPieces
{
    public class CyrevioPiratBoardPiece: BoardPiece
    {
        public override GamePieceType BoardPieceType
        {
            get { return GamePieceType.Pirat; }
        }
    }
}
