/*
 * Configures the shared scenario-select screen for the Cyrevio base game and also overrides which
 * scenarios are offered.
 */
using Common.Net;
using Common.Unity;

namespace GameHub.States
{
    public class CyrevioScenarioSelectState : BaseScenarioSelectState
    {
        public CyrevioScenarioSelectState(string name)
            : base(name)
        { }

        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.CyrevioModeSelect; }
        }

        protected override ExpansionsEnum Expansion
        {
            get { return ExpansionsEnum.CyrevioBaseGame; }
        }

        protected override GameHubMenuStates LoadState
        {
            get { return GameHubMenuStates.CyrevioLoadIngame; }
        }

        protected override GameHubMenuStates OptionsState
        {
            get { return GameHubMenuStates.CyrevioSingleplayerOptions; }
        }

        /// <summary>
        /// Shares its screen with the Cities and Knights variant; the properties, not the screen,
        /// tell them apart.
        /// </summary>
        protected override string ScreenName
        {
            get { return "CommonScenarioSelect"; }
        }

        protected override Common.GameLogic.Model.GameType GameType
        {
            get { return Common.GameLogic.Model.GameType.Cyrevio; }
        }

        protected override ScenarioSetup[] GetAvailableScenarios()
        {
            // A player who owns Expansion gets the base class's list. Anyone else gets only the
            // CyrevioArrivalAtCyrevio scenarios from the shared collection, with the second
            // argument fixed to false.
            if (CommonNetworking.Instance.LocalPlayer.Details.HasExpansion(Expansion))
                return base.GetScenarios();
            else
                return ScenarioSetupCollection.Instance.GetScenariosForExpansion(ExpansionsEnum.CyrevioArrivalAtCyrevio, false);
        }
    }
}
