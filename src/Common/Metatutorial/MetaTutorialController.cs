/*
 * Drives the main-menu tutorial. It picks the next configured step whose predecessor and starting
 * condition match, has the view controller show it, and records which steps are completed. One
 * MetaTutorialProgress object holds the state. It is filled from local storage at Start and from
 * the server after any non-device authentication, is saved locally when it changes, and each step
 * is reported to the server as started. Screen changes, connection changes and button clicks all
 * lead to TryShowMetaTutorial. That method does nothing while tutorials are disabled in the game
 * options, and marks the tutorial finished once the last step is current.
 */
using System.Collections.Generic;

using UnityEngine;

using UnityGameBase.Core.Utils;

using GameSparks.Core;

using Common.IngameMenu;
using Common.Net;
using GameHub.States;
using GameHub;
using GameHub.Screens;
using Common.Unity.Utilities;
using UnityGameBase;
using UnityGameBase.Core;
using GameSparks.RT;

namespace Common.Metatutorial {
	public class MetaTutorialController : MonoBehaviourSingleton<MetaTutorialController> {

		/// <summary>
		/// Used as the current step when no id is known, and flagged to the view as the opening
		/// step.
		/// </summary>
		[SerializeField]
		MetaTutorialStep firstTutorial;
		[SerializeField]
		List<MetaTutorialStep> metaTutorialSteps = new List<MetaTutorialStep>();
		/// <summary>
		/// Once this step's id is current, the view is told the tutorial is finished instead of
		/// being shown a step.
		/// </summary>
		[SerializeField]
		MetaTutorialStep lastTutorial;
		[SerializeField]
		MetaTutorialViewController viewController;

		/// <summary>
		/// Holds ids clicked through since the last SetupProgress or Reset. GetNextTutorialStep
		/// never picks an id in this list.
		/// </summary>
		List<string> alreadyShownTutorialIds = new List<string>();
		/// <summary>
		/// Limits the started event to once per id between resets.
		/// </summary>
		List<string> alreadySentStartedTutorialIds = new List<string>();
		/// <summary>
		/// Holds configured steps whose ids are not yet in progress.Progress, keyed by id. Only
		/// these can be picked by condition.
		/// </summary>
		Dictionary<string, MetaTutorialStep> remainingMetaTutorialSteps = new Dictionary<string, MetaTutorialStep>();

		MetaTutorialProgress progress = new MetaTutorialProgress();

		public bool IsShowing {
			get { return viewController.IsShowingTutorial; }
		}

		bool isBubbleAllowedToShow;

		bool tutorialOpened;

		/// <summary>
		/// Subscribes to events first, then calls OnAuthenticated directly, so a player who is
		/// already signed in loads server progress without waiting for a change event.
		/// </summary>
		void Start() {
			(Game.Instance as GameRoot).ScreenStateMachineStateChangeFinishedEvent += OnScreenChanged;
			(Game.Instance as GameRoot).sceneTransition.SceneHasChanged += OnSceneChanged;

			MetaTutorialConditions.LastGameResult = null;
			Common.IngameMenu.CyrevioWinGameStateBase.OnGameFinished += OnGameFinished;

			// Local progress arrives through a callback. SetupFromLocalStorage applies it only
			// while no current id is set.
			if (MetaTutorialProgressSerializer.LocalProgressExists()) {
				MetaTutorialProgressSerializer.LoadProgress(SetupFromLocalStorage);
			}

			CommonNetworking.Instance.Connection.OnConnectionChanged += OnConnectionChanged;
			CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticated;
			CommonNetworking.Instance.Authentication.OnBeforeLogout += Reset;
			OnAuthenticated();

			viewController.ButtonClick += OnButtonClicked;

			// Only validates configuration: it logs each enter or exit screen of a step whose
			// settings hide the message box on desktop or on mobile.
			foreach (var step in metaTutorialSteps) {
				CheckStateChange(step.enterGameHubMenuState);
				CheckStateChange(step.exitGameHubMenuStateState);
			}
		}

		void CheckStateChange(GameHubMenuStates state) {
			if (state != GameHubMenuStates.Invalid) {
				ScreenSettings screenSettings = (Game.Instance as GameRoot).Mappings.ScreenSettings.GetScreenSettings(state);
				if (!screenSettings.desktopSettings.showMetaTutorialMessageBox || !screenSettings.mobileSettings.showMetaTutorialMessageBox) {
					Debug.logger.LogError("MetaTutorials", "MainMenu State " + state + " will hide MetaTutorialMessageBox. Check either MetaTutorialStep or ScreenSettings so that it can be shown.");
				}
			}
		}

		/// <summary>
		/// The null checks skip unsubscribing from singletons that no longer exist.
		/// </summary>
		protected override void OnDestroy() {
			if (Game.Instance != null) {
				(Game.Instance as GameRoot).ScreenStateMachineStateChangeFinishedEvent -= OnScreenChanged;
				(Game.Instance as GameRoot).sceneTransition.SceneHasChanged -= OnSceneChanged;
			}
			if (CommonNetworking.Instance != null) {
				CommonNetworking.Instance.Connection.OnConnectionChanged -= OnConnectionChanged;
				CommonNetworking.Instance.Authentication.AuthenticationChanged -= OnAuthenticated;
				CommonNetworking.Instance.Authentication.OnBeforeLogout -= Reset;
			}
			Common.IngameMenu.CyrevioWinGameStateBase.OnGameFinished -= OnGameFinished;

			viewController.ButtonClick -= OnButtonClicked;
		}

		/// <summary>
		/// Clears local state first, then asks the server to reset. The reply is applied like a
		/// fresh download before onDone runs.
		/// </summary>
		public void ResetPlayer(System.Action onDone = null) {
			Reset();
			CommonNetworking.Instance.GameSparksSender.SendMetaTutorialReset(delegate (string current, List<string> progress) {
				SetupFromGameSparks(current, progress);
				if (onDone != null) {
					onDone();
				}
			});
		}

		public void Show() {
			if (!SceneHelper.IsInGame) {
				TryShowMetaTutorial();
			}
		}

		public void Hide() {
			viewController.Hide();
		}

		public void CloseToBubble() {
			viewController.CloseToBubble();
		}

		void TryShowMetaTutorial() {
			CyrevioUniverseGameOptions gameOptions = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
			if (!gameOptions.EnableMetaTutorials) {
				return;
			}
			// The finished check comes first, so the last step is never shown as a regular
			// message.
			if (progress.CurrentTutorialId == lastTutorial.tutorialId) {
				viewController.FinishedTutorial();
			}
			else if (HasTutorialToShow()) {
				ShowMetaTutorial();
			}
		}

		void ShowMetaTutorial() {
			if (!CanShowTutorial()) {
				return;
			}

			// HasTutorialToShow has already run GetNextTutorialStep, so this second call repeats
			// its save. The sent-ids list keeps the started event to one send.
			MetaTutorialStep metaTutorial = GetNextTutorialStep();
			viewController.ShowMetaTutorial(metaTutorial, false, metaTutorial.tutorialId == firstTutorial.tutorialId);
		}

		/// <summary>
		/// Needs four things: the main menu, an active screen, a connection, and screen settings
		/// that allow the message box.
		/// </summary>
		bool CanShowTutorial() {
			if (!SceneHelper.IsInMainMenu) {
				return false;
			}
			UnityGameBase.Core.Utils.BaseState activeState = (Game.Instance as GameRoot).ScreenStateMachine.GetActiveState();
			if (activeState == null) {
				return false;
			}
			if (!CommonNetworking.Instance.IsConnected) {
				return false;
			}
			return CanShowTutorial(activeState.Name);
		}

		bool CanShowTutorial(string stateName) {
			return (Game.Instance as GameRoot).Mappings.ScreenSettings.CanShowMetaTutorialMessageBox(stateName);
		}

		bool HasTutorialToShow() {
			MetaTutorialStep tutorialStep = GetNextTutorialStep();
			return tutorialStep != null;
		}

		/// <summary>
		/// Scans steps in list order and returns the first one that passes every filter, making it
		/// current, saving it and reporting it started. A step with predecessors is considered only
		/// while one of them is current. For example, with current id A, a step with predecessors
		/// [B] is skipped, while one with [A] or with no predecessors is checked. If nothing
		/// matches, the current step is returned, or null if its id is not configured.
		/// </summary>
		MetaTutorialStep GetNextTutorialStep() {
			foreach (var metaTutorialStep in metaTutorialSteps) {
				if (metaTutorialStep.predecessorTutorials.Count > 0 && metaTutorialStep.predecessorTutorials.Find((t) => t.tutorialId == progress.CurrentTutorialId) == null) {
					// its a sub tutorial, and the current tutorial id is not there, so dont even check
					continue;
				}
				// A step with the None condition is reached only through a button's gotoTutorial.
				if (metaTutorialStep.startingCondition == MetaTutorialConditionEnum.None) {
					continue;
				}
				if (MetaTutorialConditions.CheckCondition(metaTutorialStep.startingCondition) && remainingMetaTutorialSteps.ContainsKey(metaTutorialStep.tutorialId) && !alreadyShownTutorialIds.Contains(metaTutorialStep.tutorialId)) {
					progress.CurrentTutorialId = metaTutorialStep.tutorialId;
					MetaTutorialProgressSerializer.SaveProgress(progress);
					SendCurrentTutorialStarted();
					return metaTutorialStep;
				}
			}
			MetaTutorialStep lastMetaTutorialStep = metaTutorialSteps.Find((mt) => mt.tutorialId == progress.CurrentTutorialId);
			return lastMetaTutorialStep;
		}

		/// <summary>
		/// Adopts the server list when the local list is empty or shorter. Otherwise local progress
		/// is kept and each local id missing on the server is sent as started. For example, with
		/// local [A,B,C] and server [A,B], 3 is not below 2, so only C is sent.
		/// </summary>
		void SetupFromGameSparks(string currentStep, List<string> tutProgress) {
			if (progress.Progress == null || progress.Progress.Count == 0 || progress.Progress.Count < tutProgress.Count) {
				SetupProgress(currentStep, tutProgress);
				MetaTutorialProgressSerializer.SaveProgress(progress);
			}
			else {
				List<string> notSyncedStepsList = new List<string>(progress.Progress);

				foreach (var startedStep in tutProgress) {
					notSyncedStepsList.Remove(startedStep);
				}

				foreach (var notSyncedStep in notSyncedStepsList) {
					CommonNetworking.Instance.GameSparksSender.SendMetaTutorialStarted(notSyncedStep);
				}
			}
			TryShowMetaTutorial();
		}

		void SetupFromLocalStorage(MetaTutorialProgress prog) {
			if (string.IsNullOrEmpty(progress.CurrentTutorialId)) {
				// only set current progress when there is no data there
				// mostly to be sure we did not set it from the server already
				if (progress.Progress == null || progress.Progress.Count == 0 || progress.Progress.Count < prog.Progress.Count) {
					SetupProgress(prog.CurrentTutorialId, prog.Progress);
				}
			}
			TryShowMetaTutorial();
		}

		/// <summary>
		/// Clears all three session collections and rebuilds the remaining map from steps not in
		/// tutProgress. A duplicate id is logged and the first entry kept. An empty current id
		/// falls back to the first tutorial.
		/// </summary>
		void SetupProgress(string currentStep, List<string> tutProgress) {
			remainingMetaTutorialSteps.Clear();
			alreadySentStartedTutorialIds.Clear();
			alreadyShownTutorialIds.Clear();

			List<MetaTutorialStep> remainingSteps = metaTutorialSteps.FindAll((p) => !tutProgress.Contains(p.tutorialId));
			foreach (var r in remainingSteps) {
				if (remainingMetaTutorialSteps.ContainsKey(r.tutorialId)) {
					Debug.logger.LogError("Meta Tutorials", "Double entry found: " + r.tutorialId);
					continue;
				}
				remainingMetaTutorialSteps.Add(r.tutorialId, r);
			}

			progress.CurrentTutorialId = currentStep;
			progress.Progress = tutProgress;

			if (string.IsNullOrEmpty(progress.CurrentTutorialId)) {
				progress.CurrentTutorialId = firstTutorial.tutorialId;
			}
		}

		void SendCurrentTutorialStarted() {
			if (!alreadySentStartedTutorialIds.Contains(progress.CurrentTutorialId)) {
				CommonNetworking.Instance.GameSparksSender.SendMetaTutorialStarted(progress.CurrentTutorialId);
				alreadySentStartedTutorialIds.Add(progress.CurrentTutorialId);
			}
		}

		void OnSceneChanged(NextScene scene) {
			// scene is about to change. Reset last game result, so we only have one master!
			if (SceneHelper.IsInGame) {
				MetaTutorialConditions.LastGameResult = null;
			}
		}

		void OnGameFinished(GameResult result) {
			// save the last game result, so we can check for it
			MetaTutorialConditions.LastGameResult = result;
		}

		/// <summary>
		/// Updates bubble permission on every main-menu screen change. It returns before showing or
		/// hiding when the screen is the one the view last switched to.
		/// </summary>
		void OnScreenChanged(BaseState state) {
			if (!SceneHelper.IsInMainMenu) {
				return;
			}

			ScreenSettingsCollection screenSettings = (Game.Instance as GameRoot).Mappings.ScreenSettings;
			bool canShowMetaTutorialMessageBox = screenSettings.CanShowMetaTutorialMessageBox(state.Name);

			bool canShowBubble = canShowMetaTutorialMessageBox && screenSettings.CanShowMetaTutorialCandamirBubble(state.Name);

			SetBubbleAllowedToShowForState(canShowBubble);

			if (viewController.LastMenuStateSet.ToString() == state.Name) {
				return;
			}

			if (canShowMetaTutorialMessageBox) {
				if (!IsShowing) {
					Show();
				}
				else {
					TryShowMetaTutorial();
				}
			}
			else if (!canShowMetaTutorialMessageBox && IsShowing) {
				Hide();
			}
		}

		void SetBubbleAllowedToShowForState(bool isAllowed) {
			isBubbleAllowedToShow = isAllowed;
			viewController.SetBubbleAllowedToShow(isAllowed);
		}

		/// <summary>
		/// Runs before logout and from ResetPlayer. It empties progress in place and deletes the
		/// saved file, so the next player starts with no steps done.
		/// </summary>
		void Reset() {
			progress.CurrentTutorialId = string.Empty;
			if (progress.Progress == null) {
				progress.Progress = new List<string>();
			}
			else {
				progress.Progress.Clear();
			}
			MetaTutorialProgressSerializer.DeleteProgress();
			remainingMetaTutorialSteps.Clear();
			alreadySentStartedTutorialIds.Clear();
			alreadyShownTutorialIds.Clear();
		}

		/// <summary>
		/// Device accounts keep only local progress.
		/// </summary>
		void OnAuthenticated() {
			if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.Device) {
				CommonNetworking.Instance.GameSparksSender.SendMetaTutorialGetProgress(SetupFromGameSparks);
			}
		}

		/// <summary>
		/// Marks the current step shown. The first time, it also moves the step from remaining into
		/// progress and saves. Then it applies the button effect. Without a gotoTutorial, the
		/// current id is kept and nothing new is shown from here.
		/// </summary>
		void OnButtonClicked(MetaTutorialButtonData buttonData) {
			alreadyShownTutorialIds.Add(progress.CurrentTutorialId);
			if (remainingMetaTutorialSteps.ContainsKey(progress.CurrentTutorialId)) {
				remainingMetaTutorialSteps.Remove(progress.CurrentTutorialId);
				progress.Progress.Add(progress.CurrentTutorialId);
				MetaTutorialProgressSerializer.SaveProgress(progress);
			}
			MetaTutorialEffects.HandleEffect(buttonData);

			if (buttonData.gotoTutorial != null) {
				progress.CurrentTutorialId = buttonData.gotoTutorial.tutorialId;
				MetaTutorialProgressSerializer.SaveProgress(progress);
				SendCurrentTutorialStarted();

				if (progress.CurrentTutorialId == lastTutorial.tutorialId) {
					viewController.FinishedTutorial();
				}
				else {
					TryShowMetaTutorial();
				}
			}
		}

		/// <summary>
		/// Does nothing once the last step is current. Coming online retries showing. Going offline
		/// during a register, login, password or naming screen returns to the main screen and hides
		/// the tutorial.
		/// </summary>
		void OnConnectionChanged(bool isOnline) {
			if (progress.CurrentTutorialId != lastTutorial.tutorialId) {
				if (isOnline) {
					if (!IsShowing) {
						TryShowMetaTutorial();
					}
				}
				else if (!MetaTutorialConditions.IsNotRegisteringOrNaming()) {
					(Game.Instance as GameRoot).ScreenStateMachine.SetActiveState(GameHubMenuStates.Main.ToString(), null);
					Hide();
				}
			}
		}

	}
}
