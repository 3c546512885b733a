/*
 * Ties the shared single-player options state to Seafarer: it returns to the Seafarer scenario
 * select and moves on to SeafarerLoadIngame to start the game.
 */
using Common.Net;

namespace GameHub.States
{
    public class SeafarerSingleplayerOptionsState : BaseSingleplayerOptionsState
    {
        public SeafarerSingleplayerOptionsState(string name)
            : base(name)
        {
            
        }
        
        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.SeafarerScenarioSelect; }
        }

        protected override ExpansionsEnum Expansion
        {
            get { return ExpansionsEnum.CyrevioSeafarer; }
        }

        protected override GameHubMenuStates LoadState
        {
            get { return GameHubMenuStates.SeafarerLoadIngame; }
        }
    }
}
