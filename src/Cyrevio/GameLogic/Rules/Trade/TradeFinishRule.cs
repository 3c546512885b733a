using Cyrevio.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules.Trade {
    public static class TradeFinishRule {

        public static bool IsValid(int playerId, Trade_Finish_GameActionState tradeState, CyrevioGameState gameState, bool validationBeforeApply) {
            //prüfe, ob der aktive spieler eine aktion auslöst
            if (gameState.Match.GetActivePlayerId(gameState) != playerId) {
                return false;
            }

            //prüfe, dass aktive spieler nicht der match finished/accepter ist
            //esbraucht nur der initieren player gecheckt werden, da es mehrere accepter geben kann
            if (gameState.Match.GetActivePlayerId(gameState) == tradeState.AcceptedPlayerId) {
                return false;
            }

            // falls validation before apply am Ende nicht mehr benötigt wird
            if (!validationBeforeApply) {
                return true;
            }

            //prüfe, ob es überhaupt ein allgemeinen Trade nur Bankzwecken gibt
            if (gameState.IntermediateState.Trade == null) {
                return false;
            }

            //prüfe, ob der der aktive player der Initator ist
            if (gameState.IntermediateState.Trade.InitByPlayerId != playerId) {
                return false;
            }

            //prüfe, ob akzeptierender spieler existiert
            //Bank hat immer -1
            if (tradeState.AcceptedPlayerId == -1) {
                return false;
            }

            //prüfe, ob der akzeptierende spieler das angebot angenommen hat
            if (!gameState.IntermediateState.Trade.Accepted.ContainsKey(tradeState.AcceptedPlayerId)) {
                return false;
            }

            return true;
        }

        public static void Apply(int playerId, Trade_Finish_GameActionState tradeState, CyrevioGameState gameState) {
            //do transfer
            CardBundleModel source = gameState.Player[playerId].Inventory.Resources;
            CardBundleModel target = CardBundleModel.CreateEmpty();

            //target is not the bank
            if (tradeState.AcceptedPlayerId >= 0) {
                target = gameState.Player[tradeState.AcceptedPlayerId].Inventory.Resources;
            }

            CardBundleModel wanted = tradeState.Offer.Want; //das will ein  Mitspieler Want also willer haben
            CardBundleModel gave = tradeState.Offer.Give;

            //targettransfer gibt tur bank irgendwas ab, was wir wollen
            CardBundleModel.Transfer(source, target, wanted, gave);

            //lösche trade datensatz, da der Trade ja abgeschlossen wurde/vorbei ist
            gameState.IntermediateState.Trade = null;

            //Stats
            gameState.StatisticState.PlayerStatistics[tradeState.AcceptedPlayerId].SuccessfullTrades++;
            gameState.StatisticState.PlayerStatistics[playerId].SuccessfullTrades++;
        }
    }
}
