/*
 * Lists the tutorial scenarios for the subclass's expansion. When one is clicked, it sets up a
 * singleplayer game for that scenario and switches to LoadState. The scenario list is cleared and
 * fetched again on every open, and the click handler is attached on open and detached on close.
 */
using Common.GameLogic.Model;
using Common.Unity;
using GameHub.Screens;
using System;

namespace GameHub.States
{
    public abstract class BaseTutorialSelectState : BaseGameHubState<CommonTutorialSelectScreen>
    {
        protected ScenarioSetupComponent scenarioSettings;

        protected abstract GameHubMenuStates LoadState { get; }
        protected abstract GameHubMenuStates OptionsState { get; }
        protected abstract string ScreenName { get; }
        protected abstract GameType GameType { get; }
        protected abstract Common.Net.ExpansionsEnum Expansion { get; }

        protected BaseTutorialSelectState(string name) : base(name, "CommonTutorialSelect")
        {
            // Captures the singleton once, at construction; the click handler uses this reference.
            scenarioSettings = ScenarioSetupComponent.Instance;
        }

        protected ScenarioSetup[] GetScenarios()
        {
            ScenarioSetup[] forExpansion = ScenarioSetupCollection.Instance.GetScenariosForExpansion(Expansion, true, null);
            return forExpansion;
        }
        
        protected override void OpenScreen(Action onDone = null)
        {
            screen.Show(onDone);
            screen.StartTutorialClickEvent += HandleStartScenarioClickEvent;

            screen.ResetScenarios();
            screen.AddScenarios(GetScenarios(), GameType, Expansion);
        }

        protected virtual void HandleStartScenarioClickEvent(ScenarioSetup scenario)
        {
            CyrevioLoadingScreen.Type = CyrevioLoadingScreen.LoadingType.MAINMENU;
            // The game is configured before the state change, so the loading state finds it ready.
            scenarioSettings.SetupSingleplayerGame(Expansion, scenario);
            SetState(LoadState);
        }

        protected override void CloseScreen(Action onDone = null)
        {
            screen.Hide(onDone);
            screen.StartTutorialClickEvent -= HandleStartScenarioClickEvent;
        }

        public override void Dispose()
        {
        }
    }
}
