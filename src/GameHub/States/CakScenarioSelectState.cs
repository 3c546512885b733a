/*
 * Supplies BaseScenarioSelectState with fixed values for the CyrevioCitiesAndKnights expansion:
 * the menu states to return to, load into and open options in, plus the screen name and game type.
 * The base class drives the screen; this subclass only answers its overridden properties.
 */
using Common.Net;

namespace GameHub.States
{
    public class CakScenarioSelectState : BaseScenarioSelectState
    {
        public CakScenarioSelectState(string name)
            : base(name)
        {}
        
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
            get { return "CommonScenarioSelect"; }
        }
        /// <summary>
        /// Same game type as the base-game variant, so only Expansion and the menu states tell the
        /// two apart.
        /// </summary>
        protected override Common.GameLogic.Model.GameType GameType
        {
            get { return Common.GameLogic.Model.GameType.Cyrevio; }
        }
    }
}
