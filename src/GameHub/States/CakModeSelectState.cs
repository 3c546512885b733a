/*
 * Supplies the CyrevioCitiesAndKnights values for the shared mode-select screen: the state each
 * mode button leads to, the free-match scenario name, the screen name and the CyrevioCak game
 * type. Button locking and click handling are inherited unchanged.
 */
using Cyrevio.GameLogic.Utilities;
using Common.Net;

namespace GameHub.States
{
    public class CakModeSelectState : BaseModeSelectState
    {
        public CakModeSelectState(string name) : base(name)
        {}

        public override ExpansionsEnum Expansion
        {
            get { return ExpansionsEnum.CyrevioCitiesAndKnights; }
        }

        protected override GameHubMenuStates SingleplayerState
        {
            get { return GameHubMenuStates.CakScenarioSelect; }
        }
        
        protected override GameHubMenuStates TutorialState
        {
            get { return GameHubMenuStates.CakTutorialSelect; }
        }
        protected override string FreeMatchScenarioName
        {
            // Scenario identifier used for free matches in this mode; the base game uses
            // "firstisland".
            get { return "cakfirstisland"; }
        }
        protected override GameHubMenuStates CustomMatchState
        {
            get { return GameHubMenuStates.CakCustomMatch; }
        }
        protected override GameHubMenuStates AutoMatchState
        {
            get { return GameHubMenuStates.CakAutoMatch; }
        }

        protected override string ScreenName
        {
            get { return "CommonModeSelect"; }
        }

        protected override CyrevioGameUtils.ExpansionId SelectedGameType
        {
            get { return CyrevioGameUtils.ExpansionId.CyrevioCak; }
        }
    }
}
