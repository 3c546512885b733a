/*
 * Grants the science city-improvement bonus. IsValid allows it only for a player who has unlocked
 * the bonus and did not gain resources last round. Apply adds the chosen resources and sets
 * GainedResourcesLastRound. Once Apply has run, IsValid fails for that player while the flag stays
 * set.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules
{
    public class CakScienceBonusDistributionRule
    {
        public static void Apply(CyrevioGameState gameState, CommonGameActionState actionState)
        {
            ResourcesToChoose_GameActionState asResources = actionState.CyrevioGameActionState.AsResourcesToChoose;
            gameState.Player[actionState.PlayerId.Value].Inventory.Resources.Add(asResources.ChosenResources);
            // Setting this flag is what stops IsValid from accepting the bonus a second time.
            gameState.Player[actionState.PlayerId.Value].GainedResourcesLastRound = true;
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState)
        {
            return (gameState.CyrevioGameState.Player[actionState.PlayerId.Value].GainedResourcesLastRound == false) && 
                (CakCityImprovementRule.HasPlayerUnlockedScienceBonus(actionState.PlayerId.Value, gameState));
        }
    }
}
