/*
 * Writes a player's rearranged region cards back into the principality. IsValid requires a
 * non-empty Regions list only in the pre-apply pass and otherwise returns true. Apply re-places
 * each listed card at its own GridPosition and then updates the principality once.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{

    public static class ThemeRearrangeRegionsRule
    {
        public static bool IsValid(CommonGameActionState action, RivalsGameState gameState, bool validationBeforeApply)
        {
            if (validationBeforeApply)
            {
                if (action.RivalsGameActionState.ThemeRearrangeRegions == null
                    || action.RivalsGameActionState.ThemeRearrangeRegions.Regions == null
                    || action.RivalsGameActionState.ThemeRearrangeRegions.Regions.Count <= 0)
                    return false;
            }
            return true;
        }

        public static void Apply(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            RivalsPrincipalityState principalityState = gameState.GetPrincipalityStateForPlayer(playerID);
            foreach (RivalsGameCardState regionCard in action.ThemeRearrangeRegions.Regions)
            {
                // Whatever is registered at the card's position is removed before the supplied
                // card state is added at that same position, so the slot ends up holding the
                // supplied card state.
                RivalsPrincipalityManager.cards.RemoveCardAtPosition(principalityState, regionCard.CardData.GridPosition, false);
                RivalsPrincipalityManager.cards.AddCardToPosition(principalityState, regionCard.CardData.GridPosition, regionCard, false);
            }
            // Called once, after every listed region has been placed, rather than once per card.
            RivalsPrincipalityManager.UpdatePrincipality(principalityState);
        }
    }
}
