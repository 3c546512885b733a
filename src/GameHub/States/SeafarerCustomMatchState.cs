/*
 * Configures the shared custom-match state for the Seafarer expansion and sets Seafarer mode
 * select as the state to return to.
 */
using Common.Net;

namespace GameHub.States
{
    public class SeafarerCustomMatchState : BaseCustomMatchState
    {
        public SeafarerCustomMatchState(string name)
            : base(name)
        {
            
        }

        protected override ExpansionsEnum Expansion
        {
            get { return ExpansionsEnum.CyrevioSeafarer; }
        }

        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.SeafarerModeSelect; }
        }
    }
}
