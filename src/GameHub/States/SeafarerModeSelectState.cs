/*
 * Maps each Seafarer mode-select choice to its next menu state: single player, tutorial, custom
 * match or auto match, all shown on the shared CommonModeSelect screen. The selected game type is
 * the CyrevioBaseSea expansion id. No free-match scenario name is given.
 */
using Common.Net;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase.Core;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;
using Cyrevio.GameLogic.Utilities;
using Common.Screens.Overlay;

namespace GameHub.States
{
    public class SeafarerModeSelectState : BaseModeSelectState
    {
        public SeafarerModeSelectState(string name)
            : base(name)
        {
        }

        public override ExpansionsEnum Expansion
        {
            get { return ExpansionsEnum.CyrevioSeafarer; }
        }

        protected override GameHubMenuStates SingleplayerState
        {
            get { return GameHubMenuStates.SeafarerScenarioSelect; }
        }

        protected override GameHubMenuStates TutorialState
        {
            get { return GameHubMenuStates.SeafarerTutorialSelect; }
        }

        protected override string ScreenName
        {
            get { return "CommonModeSelect"; }
        }

        protected override string FreeMatchScenarioName
        {
            get { return null; }
        }

        protected override GameHubMenuStates CustomMatchState
        {
            get { return GameHubMenuStates.SeafarerCustomMatch; }
        }

        protected override GameHubMenuStates AutoMatchState
        {
            get { return GameHubMenuStates.SeafarerAutoMatch; }
        }

        protected override CyrevioGameUtils.ExpansionId SelectedGameType
        {
            get { return CyrevioGameUtils.ExpansionId.CyrevioBaseSea; }
        }

    }
}
