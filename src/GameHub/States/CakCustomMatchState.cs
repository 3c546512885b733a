/*
 * Binds the custom-match state to CyrevioCitiesAndKnights and names CakModeSelect as its
 * LastMainState; everything else is inherited.
 */
using Common.Net;


namespace GameHub.States
{
    public class CakCustomMatchState : BaseCustomMatchState
    {
        public CakCustomMatchState(string name) : base(name)
        {
        }

        protected override ExpansionsEnum Expansion
        {
            get
            {
                return ExpansionsEnum.CyrevioCitiesAndKnights;
            }
        }

        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.CakModeSelect; }
        }
    }
}
