/*
 * Configures tutorial selection for CyrevioCitiesAndKnights with the Cyrevio game type, with
 * CakModeSelect as its LastMainState. A chosen tutorial loads through CakLoadIngame;
 * CakSingleplayerOptions is given as its options state.
 */
using Common.GameLogic.Model;
using Common.Net;

namespace GameHub.States
{
    public class CakTutorialSelectState : BaseTutorialSelectState
    {
        public CakTutorialSelectState(string name) : base(name)
        { }

        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.CakModeSelect; }
        }

        protected override ExpansionsEnum Expansion
        {
            get { return ExpansionsEnum.CyrevioCitiesAndKnights; }
        }

        protected override GameHubMenuStates LoadState
        {
            get { return GameHubMenuStates.CakLoadIngame; }
        }

        protected override GameHubMenuStates OptionsState
        {
            get { return GameHubMenuStates.CakSingleplayerOptions; }
        }

        protected override string ScreenName
        {
            get { return "CommonTutorialSelect"; }
        }

        protected override GameType GameType
        {
            get { return GameType.Cyrevio; }
        }
    }
}
