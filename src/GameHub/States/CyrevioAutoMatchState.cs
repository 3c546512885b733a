/*
 * Binds the auto-match state to CyrevioBaseGame with CyrevioModeSelect as its LastMainState. The
 * expansion filter panel is limited to the base game alone.
 */
using Common.Net;

namespace GameHub.States
{
    public class CyrevioAutoMatchState : BaseAutoMatchState
    {
        public CyrevioAutoMatchState(string name) : base(name)
        {
        }

        protected override ExpansionsEnum Expansion
        {
            get
            {
                return ExpansionsEnum.CyrevioBaseGame;
            }
        }

        protected override GameHubMenuStates LastMainState
        {
            get
            {
                return GameHubMenuStates.CyrevioModeSelect;
            }
        }

        protected override void HandleExpansionButtonClickEvent()
        {
            // The same one-item set is passed as both of the first two filter-panel arguments.
            System.Collections.Generic.HashSet<ExpansionsEnum> expansions = new System.Collections.Generic.HashSet<ExpansionsEnum>();
            expansions.Add(ExpansionsEnum.CyrevioBaseGame);
            screen.ShowFilterPanel(expansions, expansions, GetExclusiveExpansions());
        }
    }
}
