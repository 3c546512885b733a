/*
 * Binds the auto-match state to CyrevioCitiesAndKnights with CakModeSelect as its LastMainState.
 * The expansion filter panel is limited to that single expansion.
 */
using Common.Net;

namespace GameHub.States
{
    public class CakAutoMatchState : BaseAutoMatchState
    {
        public CakAutoMatchState(string name) : base(name)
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
            get
            {
                return GameHubMenuStates.CakModeSelect;
            }
        }

        protected override void HandleExpansionButtonClickEvent()
        {
            // The same one-item set is passed as both of the first two filter-panel arguments.
            System.Collections.Generic.HashSet<ExpansionsEnum> expansions = new System.Collections.Generic.HashSet<ExpansionsEnum>();
            expansions.Add(ExpansionsEnum.CyrevioCitiesAndKnights);
            screen.ShowFilterPanel(expansions, expansions, GetExclusiveExpansions());
        }
    }
}
