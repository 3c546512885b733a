/*
 * Decides whether the AI plays Wedding and which of its resources it gives. The rank follows how
 * many opponents have strictly more victory points than the AI. The resources are chosen for the
 * hand-over amount the wedding rule gives the AI. On Hard the card is played only if leading
 * opponents with at least 2 resources hold something the primary building project lacks; other
 * levels need just one such opponent.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
    class WeddingCard : ProgressCard
    {
        private ResourceVector resourcesToRemove = ResourceVector.Zero;

        public WeddingCard(CyrevioPlayerDataCache aiData) : base(aiData)
        {
            // Counts only opponents strictly ahead, whereas the saboteur evaluation also counts
            // opponents level with the AI.
            int opponentsWithMV = EndGame.GetOpponentsWithMoreVPThanPlayer(aiData).Count;

            if (opponentsWithMV >= 2)
            {
                DecisionNr = 23;
            }
            else if (opponentsWithMV == 1)
            {
                DecisionNr = 7;
            }
            else if (opponentsWithMV == 0)
            {
                if (CakDiscardProgressCardRule.PlayerHasTooManyCards(aiData.GameState, aiData.PlayerId))
                {
                    // A negative rank puts Wedding ahead of cards ranked 0 for ChooseCardToDiscard
                    // when the hand is over the limit.
                    DecisionNr = -2;
                }
                else
                {
                    DecisionNr = 5;
                }
            }

            SequenceNr = 210;
            Type = ProgressCardType.Wedding;

            resourcesToRemove = ResourceEngine.FindResourcesToRemove(aiData, CakProgressCardWeddingRule.GetAmountOfResourcesToHandOver(aiData.GameState, aiData.PlayerId));

            if (aiData.Difficulty == AIDifficulty.Hard)
            {
                ShouldPlay = false;

                AIBuildingProject build = aiData.PrimaryBuildingProject;
                ResourceVector missingResources = ResourceEngine.MissingResources(aiData, aiData.PlayerId, build);

                // A project that lacks nothing leaves ShouldPlay false.
                if (missingResources.Sum > 0.0)
                {
                    var leadingOpponents = ResourceEngine.GetLeadingOpponentsWithAtLeastXResources(aiData, 2);

                    ShouldPlay = ResourceEngine.PlayerHasResource(aiData, missingResources, leadingOpponents);
                }
            }
            else
            {
                ShouldPlay = ResourceEngine.HasLeadingOpponentWithAtLeastXResources(aiData, 2);
            }
        }

        public override void SetupAction(ref Common.GameLogic.Model.CommonGameActionState action)
        {
            action.CyrevioGameActionState.AsWedding.ChosenResources = resourcesToRemove.ToBundle();
        }
    }
}
