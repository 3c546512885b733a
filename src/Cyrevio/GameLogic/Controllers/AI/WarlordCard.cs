/*
 * Decides whether the AI plays Warlord. Its rank rises from 10 to 54 when a barbarian emergency is
 * active and the AI holds no grain. Easy plays it whenever at least one knight can be activated.
 * Other levels need an activate-knight project the AI can't pay for, an activate-knight project
 * with the second-phase strength check, or at least two activatable knights. SetupAction leaves
 * the action state unchanged.
 */
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
    class WarlordCard : ProgressCard
    {
        public WarlordCard(CyrevioPlayerDataCache aiData) : base(aiData)
        {
            if(ProgressCards.HasBarbarianEmergency(aiData) && aiData.ActivePlayerResources.grain == 0)
            {
                DecisionNr = 54;
            }
            else
            {
                DecisionNr = 10;
            }

            SequenceNr = 150;
            Type = ProgressCardType.Warlord;

            if (aiData.Difficulty == AIDifficulty.Easy)
            {
                ShouldPlay = CanActivateKnights(aiData, 1);
            }
            else
            {
                ShouldPlay = (HasActivateKnightProjectWithNoResources(aiData) ||
                             (HasActivateKnightProject(aiData) && (EndGame.IsSecondPhase(aiData) &&
                 ProgressCards.KnightStrengthMaxStrongestPlayer(aiData) == CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, aiData.PlayerId, true))) ||
                 CanActivateKnights(aiData, 2));
            }
        }

        /// <summary>
        /// Returns true if player can activate one/two knights
        /// </summary>
        private bool CanActivateKnights(CyrevioPlayerDataCache aiData, int knightsToActivate)
        {
            // Compares the number of knights the activate rule lists as valid for the AI with the
            // count asked for, 1 on Easy and 2 otherwise.
            return CakKnightActivateRule.GetValidKnightList(aiData.GameState, aiData.PlayerId).Count >= knightsToActivate;
        }

        private bool HasActivateKnightProject(CyrevioPlayerDataCache aiData)
        {
            var activateKnightProject = aiData.BuildingProjects.Where(p => p.GetBuildingProjectType() == AIBuildingProject.BuildProjectType.ActivateKnight).FirstOrDefault();
            return activateKnightProject != null;
        }

        private bool HasActivateKnightProjectWithNoResources(CyrevioPlayerDataCache aiData)
        {
            // True only when an activate-knight project exists and DecisionTable.CanBuild reports
            // it can't be built now.
            return HasActivateKnightProject(aiData) && !DecisionTable.CanBuild(aiData, AIBuildingProject.BuildProjectType.ActivateKnight);
        }

        public override void SetupAction(ref Common.GameLogic.Model.CommonGameActionState action)
        {

        }
    }
}
