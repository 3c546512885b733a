/*
 * Sets up the Rivals single-player scenario list and turns a chosen scenario into a game against
 * one randomly picked AI opponent, ready to load. The property overrides give the shared
 * scenario-select base this mode's menu states, expansion, screen name and game type. OpenScreen
 * fills the screen with five fixed Rivals scenarios and re-toggles the entry last chosen. All
 * three screen events go to HandleRivalsScenarioClickEvent, which writes the mode and theme sets
 * into the shared game information, rebuilds the two-player list and then switches to LoadState.
 * CloseScreen detaches the same handlers that OpenScreen attached.
 */
using System;
using Common.GameLogic;
using Common.GameLogic.Model;
using Common.Net;
using Common.Unity;
using GameHub.Screens;
using Rivals.GameLogic.Model;
using UnityEngine;

namespace GameHub.States
{
    public class RivalsScenarioSelectState : BaseScenarioSelectState
    {
        public RivalsScenarioSelectState(string name)
            : base(name)
        {

        }

        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.RivalsModeSelect; }
        }

        protected override ExpansionsEnum Expansion
        {
            get { return ExpansionsEnum.RivalsBaseGame; }
        }

        protected override GameHubMenuStates LoadState
        {
            get { return GameHubMenuStates.RivalsLoadIngame; }
        }

        protected override GameHubMenuStates OptionsState
        {
            get { return GameHubMenuStates.CyrevioSingleplayerOptions; }
        }

        protected override string ScreenName
        {
            get { return "CommonScenarioSelect"; }
        }

        protected override GameType GameType
        {
            get { return GameType.Rivals; }
        }

        protected override void OpenScreen(Action onDone = null)
        {
            screen.Show(onDone);

            // Removing before adding keeps exactly one subscription per event, so reopening the
            // screen does not make one click run the handler twice.
            screen.StartScenarioClickEvent -= HandleRivalsScenarioClickEvent;
            screen.StartScenarioClickEvent += HandleRivalsScenarioClickEvent;
            screen.ContinueScenarioClickEvent -= HandleRivalsScenarioClickEvent;
            screen.ContinueScenarioClickEvent += HandleRivalsScenarioClickEvent;
            screen.SelectScenarioEntry -= HandleRivalsScenarioClickEvent;
            screen.SelectScenarioEntry += HandleRivalsScenarioClickEvent;

            screen.ResetScenarios();

            // GetScenarios must return at least five setups, because indices 0 to 4 are read
            // below; each is paired with a game mode, up to three theme sets and a display title.
            ScenarioSetup[] scenarios = GetScenarios();

            screen.AddRivalsScenario(scenarios[0], GameType, RivalsGameMode.FirstCataner, RivalsThemeSetTypes.None, RivalsThemeSetTypes.None, RivalsThemeSetTypes.None, "First Catanians");
            screen.AddRivalsScenario(scenarios[1], GameType, RivalsGameMode.ThemeSets, RivalsThemeSetTypes.EraOfProgress, RivalsThemeSetTypes.None, RivalsThemeSetTypes.None, "Era of Progress");
            screen.AddRivalsScenario(scenarios[2], GameType, RivalsGameMode.ThemeSets, RivalsThemeSetTypes.EraOfGold, RivalsThemeSetTypes.None, RivalsThemeSetTypes.None, "Era of Gold");
            screen.AddRivalsScenario(scenarios[3], GameType, RivalsGameMode.ThemeSets, RivalsThemeSetTypes.EraOfTurmoil, RivalsThemeSetTypes.None, RivalsThemeSetTypes.None, "Era of Turmoil");
            // The duel is the only entry with all three theme sets; the first entry has none and
            // the era entries have one each.
            screen.AddRivalsScenario(scenarios[4], GameType, RivalsGameMode.Duel, RivalsThemeSetTypes.EraOfProgress, RivalsThemeSetTypes.EraOfGold, RivalsThemeSetTypes.EraOfTurmoil, "Duel of the Princes");

            var entries = screen.GetAllEntries();
            // Matches ScenarioName against lastScenarioName; when no entry matches, nothing is
            // toggled.
            ScenarioEntry lastEntry = entries.Find(obj => { return obj.ScenarioSetup.ScenarioName == lastScenarioName; });
            if (lastEntry != null)
            {
                lastEntry.SetToggle(true);
            }
        }

        protected override void CloseScreen(Action onDone = null)
        {
            screen.Hide(onDone);
            screen.StartScenarioClickEvent -= HandleRivalsScenarioClickEvent;
            screen.ContinueScenarioClickEvent -= HandleRivalsScenarioClickEvent;
            screen.SelectScenarioEntry -= HandleRivalsScenarioClickEvent;
        }

        protected void HandleRivalsScenarioClickEvent(ScenarioSetup scenario)
        {
            RivalsGameMode gameMode;
            RivalsThemeSetTypes themeSet1, themeSet2, themeSet3;

            // Unpacks the mode and three theme sets from the scenario; they are copied into
            // GameInfo only after SetupSingleplayerGame has run.
            scenario.GetRivalsGameInfo(out gameMode, out themeSet1, out themeSet2, out themeSet3);
            ScenarioSetupComponent.Instance.SetupSingleplayerGame(Expansion, scenario);

            GameInformation info = ScenarioSetupComponent.Instance.GameInfo;
            info.SelectedGameMode = gameMode;
            info.SelectedThemeSet1 = themeSet1;
            info.SelectedThemeSet2 = themeSet2;
            info.SelectedThemeSet3 = themeSet3;

            // Clearing first leaves exactly two players: the local player at index 0 and the AI at
            // index 1, while SortedPlayerIds holds only the local id.
            PlayerCollection.Instance.PlayersInCurrentGame.Clear();

            PlayerDetails localDetails = CommonNetworking.Instance.LocalPlayer.Details;
            localDetails.Index = 0;

            PlayerCollection.Instance.AddPlayer(localDetails);

            string localId = CommonNetworking.Instance.LocalPlayer.Details.Id;
            info.SortedPlayerIds = new System.Collections.Generic.List<string>() { localId };

            // AI opponent 
            var aiOpponentTemplates = PlayerCollection.Instance.AIplayerTemplates;
            // Unity's integer Random.Range excludes its upper bound, so with three templates the
            // index is 0, 1 or 2; the template list must not be empty.
            PlayerDetails aiOpponent = aiOpponentTemplates[UnityEngine.Random.Range(0, aiOpponentTemplates.Count)];
            aiOpponent.Index = 1;

            PlayerCollection.Instance.AddPlayer(aiOpponent);
            ScenarioSetupComponent.Instance.GameInfo.AddInvitedPlayer(aiOpponent);
            CyrevioLoadingScreen.Expansion = Expansion;
            CyrevioLoadingScreen.Type = CyrevioLoadingScreen.LoadingType.INGAME_SINGLEPLAYER;

            UnityEngine.Debug.Log(aiOpponent.Name);

            // With the value fixed at 0, UseTurnTimer becomes false and TurnTime 0, so these games
            // start without a turn timer.
            int dropDownValue = 0;
            ScenarioSetupComponent.Instance.GameInfo.UseTurnTimer = dropDownValue != 0;
            ScenarioSetupComponent.Instance.GameInfo.TurnTime = dropDownValue;

            ScenarioSetupComponent.Instance.GameInfo.VictoryPoints = ScenarioSetupComponent.Instance.Scenario.DefaultVictoryPoints;


            // The state switch comes last, so every game and loading-screen setting is already in
            // place when the load state starts.
            SetState(LoadState);
        }
    }
}
