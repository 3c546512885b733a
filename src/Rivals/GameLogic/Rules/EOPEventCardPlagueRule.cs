/*
 * Runs the Plague event card for one player in three steps. SetupPlague collects into the action's
 * EopPlagueSelectedFields every corner position of that player's City cards that holds a card
 * which still has attribute amount from its rotation and is not plague protected. IsValid rejects
 * the action when the player is protected against the event or no field was collected. Apply then
 * turns the card on each collected field back by one rotation step and clears the played event
 * card. Setup must run first, because both later steps read the list it builds.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules {

    /// <summary>
    /// Event card "Plague" occurs at End-of-Phase.
    /// Cards next to a city lose one rotation, except cards with Plague Protection.
    /// </summary>
    public static class EOPEventCardPlagueRule {
        
        public static void SetupPlague(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
            // Starting from a fresh empty list means a repeated setup never carries over fields
            // from an earlier run.
            action.RivalsGameActionState.EopPlagueSelectedFields = EOPPlagueSelectedFields.CreateEmpty();
            var playerPrincipality = commonGameState.RivalsGameState.BoardState.Principalities[playerID];
            var cityCards = RivalsPrincipalityManager.cards.GetCardsOfType(playerPrincipality, RivalsCardIds.City);
            foreach (var cityCard in cityCards) {
                foreach (var gridPosition in Utilities.QuadGridUtil.GetGridCorners(cityCard.GridPosition)) {
                    var cardAtPosition = RivalsPrincipalityManager.cards.GetCardAtPosition(playerPrincipality, gridPosition);
                    if (cardAtPosition == null) continue;
                    // Cards whose rotation yields no attribute amount are left out, so only cards
                    // that still have something to lose are selected.
                    if (cardAtPosition.GetTotalAttributeAmountFromRotation() <= 0) continue;
                    if (cardAtPosition.IsPlagueProtected()) continue;

                    // Two cities can share a corner position, and this lookup keeps such a field
                    // in the list only once, so the card on it loses one rotation step, not two.
                    bool skip = action.RivalsGameActionState.EopPlagueSelectedFields.SelectedFields.Find(p => (p.Equals(gridPosition))) != null;
                    if (skip) continue;
                    action.RivalsGameActionState.EopPlagueSelectedFields.SelectedFields.Add(gridPosition);
                }
            }
        }

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
            if (BaseSharedEventCardRule.IsActivePlayerProtectedAgainstEvent(commonGameState, action.PlayerId.Value)) return false;
            // An empty selection makes the event invalid, for example when a player's city corners
            // hold only empty, exhausted or protected cards.
            if (action.RivalsGameActionState.EopPlagueSelectedFields.SelectedFields.Count < 1) return false; // special check for plague
            return true;
        }

        public static void Apply(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
            var playerPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            foreach (var selectedField in action.RivalsGameActionState.EopPlagueSelectedFields.SelectedFields) {
                var cardAtPosition = RivalsPrincipalityManager.cards.GetCardAtPosition(playerPrincipality, selectedField);
                // Each field is looked up on the board again at apply time, and the card found
                // there is turned back by one step.
                cardAtPosition.DecreaseRotation(1, commonGameState.RivalsGameState.BoardState.Principalities[action.PlayerId.Value]);
            }

            // Clearing PlayedEventCard once all fields are handled marks the event as resolved in
            // the intermediate state.
            commonGameState.RivalsGameState.IntermediateState.PlayedEventCard = null;
        }
    }
}
