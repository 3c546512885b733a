/*
 * Gives the Seafarer auto-match state its expansion and its back target, Seafarer mode select, and
 * limits the expansion filter panel to Seafarer alone.
 */
using Common.Net;
using UnityGameBase.Core;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;
using Common.Screens.Overlay;

namespace GameHub.States
{
    public class SeafarerAutoMatchState : BaseAutoMatchState
    {
        public SeafarerAutoMatchState(string name)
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

        protected override void HandleExpansionButtonClickEvent()
        {
            // The one-element set is passed as both of the first two arguments, together with the
            // exclusive expansions from the base.
            System.Collections.Generic.HashSet<ExpansionsEnum> expansionsToShow = new System.Collections.Generic.HashSet<ExpansionsEnum>();
            expansionsToShow.Add(ExpansionsEnum.CyrevioSeafarer);

            screen.ShowFilterPanel(expansionsToShow, expansionsToShow, GetExclusiveExpansions());
        }
    }
}
