/*
 * Shows meta tutorial steps in the main menu, either as an opened window overlay or as a collapsed
 * bubble that reopens the current step when clicked. currentStep holds the step in play and
 * showingTutorialId the step whose window is open. tutorialOpened decides whether the next step
 * opens at once or waits as a bubble. Opening a step applies its effect, enters its menu state and
 * plays its highlight. Overlay buttons change the menu state, may close the window and are then
 * passed on through ButtonClick.
 */
using System;
using Common.Net;
using Common.Tutorials;
using Common.Screens;
using UnityEngine;
using Common.Screens.Overlay;
using Overlay = Common.Screens.Overlay;
using GameHub;
using GameHub.States;
using UnityGameBase;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core;

namespace Common.Metatutorial
{
	public class MetaTutorialViewController : MonoBehaviour
	{
		public event Action<MetaTutorialButtonData> ButtonClick;
		MetaTutorialBubbleScreen bubbleScreen;

		private MetaTutorialBubbleScreen BubbleScreen
		{
			get 
			{
				if(bubbleScreen == null)
				{
					bubbleScreen = ScreenManager.Instance.GetScreen<MetaTutorialBubbleScreen>("MetaTutorialBubble");
				}
				return bubbleScreen;
			}
		}

		MetaTutorialStep currentStep;

		public string CurrentlyActiveTutorialId
		{
			get 
			{
				if(currentStep != null)
				{
					return currentStep.tutorialId;
				}
				return string.Empty;
			}
		}

		bool tutorialOpened = false;
		bool isBubbleAllowedToShow = false;
		string showingTutorialId = string.Empty;

		/// <summary>
		/// The last menu state requested here, recorded even if GoToMenuState refused it. It is
		/// reset to Invalid on every scene change.
		/// </summary>
		public GameHub.States.GameHubMenuStates LastMenuStateSet { get; private set; }

		public bool IsShowingBubble
		{
			get
			{
				return BubbleScreen.IsShowing;
			}
		}

		public bool IsShowingTutorial
		{
			get
			{
				return !string.IsNullOrEmpty(CurrentlyActiveTutorialId);
			}
		}

		void Start()
		{
			((GameRoot)Game.Instance).sceneTransition.SceneHasChanged += OnSceneChanged;
			CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticated;
			// Also run once at start, so tutorialOpened begins true and the bubble begins hidden.
			OnAuthenticated();
		}

		void OnDestroy()
		{
			if (Game.Instance != null)
			{
				((GameRoot)Game.Instance).sceneTransition.SceneHasChanged -= OnSceneChanged;
			}
			if (CommonNetworking.Instance != null)
			{
				CommonNetworking.Instance.Authentication.AuthenticationChanged -= OnAuthenticated;
			}
		}

		public void FinishedTutorial()
		{
			// Unlike Hide, this keeps currentStep, so IsShowingTutorial stays true.
			ShowBubbleScreen(false);
			if(OverlayGenerator.Instance!=null)
			{
				OverlayGenerator.Instance.HideOverlays(Overlay.OverlayLayer.WINDOW,this, null);
			}
		}

		public void Hide()
		{
			showingTutorialId = string.Empty;
			currentStep = null;
			ShowBubbleScreen(false);
			HideCurrentOverlay();
		}

		public void CloseToBubble()
		{
			// Clearing tutorialOpened makes later steps arrive as bubbles until one is opened
			// again. Leaving with effect None lets ShouldSwitchToNextState decide whether the exit
			// state applies.
			tutorialOpened = false;
			showingTutorialId = string.Empty;
			EnterState(currentStep, false, MetaTutorialEffectsEnum.None);
			ShowBubbleScreen(currentStep != null);
			HideCurrentOverlay();
		}

		public void ShowMetaTutorial(MetaTutorialStep tutorial, bool forceOpen = false, bool isFirst = false)
		{
			// Opening is the default only while steps are being opened or when it is forced. The
			// branches below can only turn it off, for example when the same step is shown again.
			bool shouldOpen = tutorialOpened || forceOpen;
			// new tutorial is already showing
			if(currentStep != null && currentStep.tutorialId == tutorial.tutorialId)
			{
				shouldOpen = false;
			}
			// start tutorial (but not from bubble)
			else if(currentStep == null && isFirst == false)
			{
				shouldOpen = false;
			}
			// tutorial from a menu opened bubble and is clicked again
			else if (currentStep != null 
				&& currentStep.tutorialId == tutorial.tutorialId
				&& showingTutorialId == tutorial.tutorialId
				&& OverlayGenerator.Instance.IsShowingOverlay(Overlay.OverlayLayer.WINDOW))
			{
				shouldOpen = false;
			}
			// next tutorial from clicked button
			else if(currentStep == null || currentStep.tutorialId != tutorial.tutorialId)
			{
				if(tutorial.startAsClosedBubble)
				{
					shouldOpen = false;
				}
			}
			// The step becomes current even if it isn't opened, so a later bubble click opens it.
			// The bubble is requested exactly when the step isn't opened.
			currentStep = tutorial;
			if(shouldOpen)
			{
				ShowTutorialInternal(tutorial);
			}
			ShowBubbleScreen(!shouldOpen);
			
		}

		void ShowTutorialInternal(MetaTutorialStep tutorial)
		{
			currentStep = tutorial;
			showingTutorialId = currentStep.tutorialId;
			MetaTutorialEffects.HandleEffect(currentStep);
			EnterState(currentStep, true);

			switch(currentStep.startAnimation)
			{
				case MetaTutorialAnimations.GOLD:
				Common.Unity.Utilities.MonoBehaviourSingleton<GameHub.MainMenu>.Instance.ShowGoldHighlight();
				break;

				case MetaTutorialAnimations.SCROLLS:
				Common.Unity.Utilities.MonoBehaviourSingleton<GameHub.MainMenu>.Instance.ShowScrollsHighlight();
				break;

				case MetaTutorialAnimations.GAMEBUTTON_CYREVIO_BASE:
				Common.Unity.Utilities.MonoBehaviourSingleton<GameHub.MainMenu>.Instance.ShowGameButtonHighlight(Common.Net.ExpansionsEnum.CyrevioBaseGame);
				break;

				case MetaTutorialAnimations.GAMEBUTTON_CYREVIO_SF:
				Common.Unity.Utilities.MonoBehaviourSingleton<GameHub.MainMenu>.Instance.ShowGameButtonHighlight(Common.Net.ExpansionsEnum.CyrevioSeafarer);
				break;

				case MetaTutorialAnimations.GAMEBUTTON_CYREVIO_CAK:
				Common.Unity.Utilities.MonoBehaviourSingleton<GameHub.MainMenu>.Instance.ShowGameButtonHighlight(Common.Net.ExpansionsEnum.CyrevioCitiesAndKnights);
				break;

				case MetaTutorialAnimations.GAMEBUTTON_RIVALS:
				Common.Unity.Utilities.MonoBehaviourSingleton<GameHub.MainMenu>.Instance.ShowGameButtonHighlight(Common.Net.ExpansionsEnum.RivalsBaseGame);
				break;

				default:
				break;
			}

			// Set before the window is queued, so the following step opens directly instead of as
			// a bubble.
			tutorialOpened = true;
			OverlaySetup setup = OverlaySetup.CreateMetaTutorialOverlay(tutorial, OnButtonClicked, OnExitMetaTutorial, CloseToBubble);
			OverlayGenerator.Instance.EnqueueOverlay(Overlay.OverlayLayer.WINDOW, this, setup);
		}

		void EnterState(MetaTutorialStep step, bool enter, MetaTutorialEffectsEnum effect = MetaTutorialEffectsEnum.None)
		{
			if(step != null)
			{
				// Entering uses the enter state whenever one is set. Leaving uses the exit state
				// only if one is set and the effect allows switching.
				if(enter && step.enterGameHubMenuState != GameHub.States.GameHubMenuStates.Invalid)
				{
					MetaTutorialHelper.GoToMenuState(step.enterGameHubMenuState);
					LastMenuStateSet = step.enterGameHubMenuState;
				}
				else if(!enter && step.exitGameHubMenuStateState != GameHub.States.GameHubMenuStates.Invalid 
					&& MetaTutorialEffects.ShouldSwitchToNextState(effect))
				{
					MetaTutorialHelper.GoToMenuState(step.exitGameHubMenuStateState);
					LastMenuStateSet = step.exitGameHubMenuStateState;
				}
			}
		}



		void ShowBubbleScreen(bool show)
		{
			if(BubbleScreen == null)
			{
				return;
			}

			// The bubble shows only when it is hidden, the main menu is active and showing is
			// permitted. The click handler is added on show and removed on hide, so it is attached
			// once per showing.
			if(show && !BubbleScreen.IsShowing && SceneHelper.IsInMainMenu && isBubbleAllowedToShow)
			{
				BubbleScreen.OnBubbleButton += OnBubbleClicked;
				BubbleScreen.Show(null);
			}
			else if(!show && BubbleScreen.IsShowing)
			{
				BubbleScreen.OnBubbleButton -= OnBubbleClicked;
				BubbleScreen.Hide(null);
			}
		}

		public void HideBubbleScreen()
		{
			ShowBubbleScreen(false);
		}

		public void SetBubbleAllowedToShow(bool isAllowed)
		{
			// Revoking permission also hides a visible bubble. Granting it shows nothing until the
			// next request to show the bubble.
			isBubbleAllowedToShow = isAllowed;
			if(!isAllowed)
			{
				HideBubbleScreen();
			}
		}

		void HideCurrentOverlay()
		{
			if(OverlayGenerator.Instance != null)
				OverlayGenerator.Instance.HideOverlays(Overlay.OverlayLayer.WINDOW, this);
		}


		void OnExitMetaTutorial()
		{
			CloseToBubble();
			// After collapsing to the bubble, asks whether to continue. Confirming only closes the
			// dialog, while cancelling sets EnableMetaTutorials to false in the game options and
			// then closes it.
			OverlaySetup setup = OverlaySetup.CreateSimple(
								OverlayType.MAINMENU, 
								new LString ("meta_tutorial_disable"),
				new LString ("meta_tutorial_campaign"),
								null);
			setup.ConfirmAction = HideCurrentOverlay;
			setup.CancelAction = () => 
			{
				(Game.Instance.gameOptions as CyrevioUniverseGameOptions).EnableMetaTutorials = false;
				HideCurrentOverlay();
			};
			setup.ButtonNaming = ButtonNaming.CONTINUE_DEACTIVATE;
			OverlayGenerator.Instance.EnqueueOverlay(Overlay.OverlayLayer.WINDOW, this, setup, false);
		}

		void OnAuthenticated()
		{
			tutorialOpened = true;
			ShowBubbleScreen(false);
		}

		void OnSceneChanged(NextScene scene)
		{
			LastMenuStateSet = GameHubMenuStates.Invalid;
			// In game the bubble is hidden; in the main menu it is left as it was.
			if (SceneHelper.IsInGame)
			{
				ShowBubbleScreen(false);
			}
		}

		void OnBubbleClicked()
		{
			tutorialOpened = true;
			ShowBubbleScreen(false);
			MetaTutorialStep step = currentStep;
			ShowTutorialInternal(step);
		}

		void OnButtonClicked(MetaTutorialButtonData buttonData)
		{
			showingTutorialId = string.Empty;
			// goto tutorial
			if(buttonData.gotoTutorial != null && buttonData.gotoTutorial.enterGameHubMenuState != GameHub.States.GameHubMenuStates.Invalid)
			{
				EnterState(buttonData.gotoTutorial, true);
			}
			else // exit tutorial
			{
				EnterState(currentStep, false, buttonData.effect);
			}

			// The window closes when the button ends the tutorial, leads to a step that starts as
			// a bubble, or has no target step but has a menu state.
			if(buttonData.effect == MetaTutorialEffectsEnum.CloseMetaTutorial
				|| ((buttonData.gotoTutorial != null && buttonData.gotoTutorial.startAsClosedBubble
						|| buttonData.gotoTutorial == null && buttonData.gotoState != GameHubMenuStates.Invalid)))
			{
				HideCurrentOverlay();
			}

			GameHub.Screens.ScreenSettingsCollection screenSettings = ((GameRoot)Game.Instance).Mappings.ScreenSettings;
			bool showMessageBox = screenSettings.CanShowMetaTutorialMessageBox(buttonData.gotoState.ToString());
			// The bubble is hidden when the screen settings forbid the tutorial message box for
			// the target state, or when the bubble isn't permitted.
			if(!showMessageBox || !isBubbleAllowedToShow)
			{
				ShowBubbleScreen(false);
			}

			// Subscribers get the button only after the menu state and visibility have been
			// updated.
			if(ButtonClick != null)
			{
				ButtonClick(buttonData);
			}
		}
	}
}
