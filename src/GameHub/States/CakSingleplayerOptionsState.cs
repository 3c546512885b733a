/*
 * Configures the singleplayer options flow for CyrevioCitiesAndKnights. Back leads to
 * CakScenarioSelect and Start loads through CakLoadIngame, and the base four-seat limit is kept.
 */
using Common.GameLogic.Model;
using Common.Net;
using GameHub.Screens;

namespace GameHub.States
{
    public class CakSingleplayerOptionsState : BaseSingleplayerOptionsState
    {
        public CakSingleplayerOptionsState(string name) : base(name)
        {        
        }

        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.CakScenarioSelect; }
        }

        protected override ExpansionsEnum Expansion
        {
            get { return ExpansionsEnum.CyrevioCitiesAndKnights; }
        }

        protected override GameHubMenuStates LoadState
        {
            get { return GameHubMenuStates.CakLoadIngame; }
        }
    }
}
