/*
 * Runs the shared tutorial-select flow for Seafarer on the CommonTutorialSelect screen with the
 * Cyrevio game type. It goes back to Seafarer mode select, loads games through SeafarerLoadIngame,
 * and sends options to the same SeafarerSingleplayerOptions state the scenario select uses.
 */
using Common.GameLogic.Model;
using GameHub.Screens;

namespace GameHub.States
{
    public class SeafarerTutorialSelectState : BaseTutorialSelectState
    {
        public SeafarerTutorialSelectState(string name)
            : base(name)
        {
            
        }

        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.SeafarerModeSelect; }
        }

        protected override Common.Net.ExpansionsEnum Expansion
        {
            get { return Common.Net.ExpansionsEnum.CyrevioSeafarer; }
        }

        protected override GameHubMenuStates LoadState
        {
            get { return GameHubMenuStates.SeafarerLoadIngame; }
        }

        protected override GameHubMenuStates OptionsState
        {
            get { return GameHubMenuStates.SeafarerSingleplayerOptions; }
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
