/*
 * Decides whether the AI plays Saboteur and which of its own resources go with it. The constructor
 * ranks the card at a fixed 21 and plays it only when a leading opponent holds at least 4
 * resources. It picks resourcesToRemove for the hand-over amount the saboteur rule gives for the
 * AI player, and SetupAction copies that bundle into the action.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Controllers.AI
{
    class SaboteurCard : ProgressCard
    {
        private CardBundleModel resourcesToRemove;

        public SaboteurCard(CyrevioPlayerDataCache aiData) : base(aiData)
        {
            DecisionNr = 21;
            SequenceNr = 710;
            Type = ProgressCardType.Saboteur;
            
            ShouldPlay = GetLeadingOpponentsWithAtLeastXResources(aiData, 4).Count > 0;
            resourcesToRemove = ResourceEngine.FindResourcesToRemove(aiData, CakProgressCardSaboteurRule.GetAmountOfResourcesToHandOver(aiData.GameState, aiData.PlayerId)).ToBundle();
        }

        public override void SetupAction(ref Common.GameLogic.Model.CommonGameActionState action)
        {
            action.CyrevioGameActionState.AsSaboteur.ChosenResources = resourcesToRemove;
        }

        /// <summary>
        /// Keeps opponents with as many victory points as the AI or more whose total resources
        /// reach x. For x = 4, an opponent level on points with 3 resources is left out and one
        /// with 4 is kept.
        /// </summary>
        public static List<int> GetLeadingOpponentsWithAtLeastXResources(CyrevioPlayerDataCache aiData, int x)
        {
            List<int> retVal = new List<int>();
            List<int> opponents = EndGame.GetOpponentsWithMoreOrEqualVPThanPlayer(aiData);
            foreach (int opponentId in opponents)
            {
                if (InventoryOperations.GetResources(opponentId, aiData.GameState).GetTotalAmount() >= x)
                    retVal.Add(opponentId);
            }
            return retVal;
        }
    }
}
