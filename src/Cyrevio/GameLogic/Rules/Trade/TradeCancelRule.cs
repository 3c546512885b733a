using Cyrevio.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules.Trade {
    /// <summary>
    /// Only the initiator can cancel an open trade that is not yet cancelled or finished.
    /// </summary>
    public static class TradeCancelRule {
        public static bool IsValid(int playerId, CyrevioGameState gameState) {
            //prüfe, ob der aktive spieler eine aktion auslöst
            if (gameState.Match.GetActivePlayerId(gameState) != playerId) {
                return false;
            }

            //prüfe, ob ein trade aktiv ist
            if (gameState.IntermediateState.Trade == null) {
                return false;
            }

            //prüfe, ob der der aktive player der Initator ist
            if (gameState.IntermediateState.Trade.InitByPlayerId != playerId) {
                return false;
            }

            //prüfe, ob der Trade noch nicht abgebrochen/abgeschlossen wurden
            if (gameState.IntermediateState.Trade.CanceledOrFinished.GetValueOrDefault(false)) {
                return false;
            }


            return true;
        }

        /// <summary>
        /// The whole trade record is removed, unlike TradeMenuCancelRule, which only flags the
        /// trade as ended.
        /// </summary>
        public static void Apply(CyrevioGameState gameState) {
            gameState.IntermediateState.Trade = null;
        }
    }
}
