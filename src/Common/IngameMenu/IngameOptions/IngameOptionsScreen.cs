/*
 * Runs the in-game menu and the social log side panel of one screen. Show reads the reference
 * holder from the spawned screen instance, wires the quit, almanac and options panels and the chat
 * and game log toggles, and starts the menu in OFF. Hide unwires those handlers again, and most
 * members use refs, so Show must run first. SetOptionsScreenState decides which single menu panel
 * is shown, drives the animator and camera control, and raises OnScreenState. SetSocialLogState
 * separately switches the side panel between chat, game log and off, and raises OnPanelVisible.
 */
using System;
using Common.GameLogic;
using Common.Unity;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

using Common;
using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.XUI;
using Common.Screens;
using Common.Screens.SocialLog;

using Common.IngameMenu;
using Common.Screens.Chat;
using Common.Screens.Overlay;
using Common.Unity.UI;
using Common.Unity.Utilities;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.PlayerAccount.Almanac;
using Common.Net.PlayerStatistics;
using Common.Unity.UI.SocialLog;

using Common.Net;
using Common.IngameMenu.ViewControllers;

namespace Common.IngameMenu.IngameOptions
{
	public class IngameOptionsScreen : BaseScreen, IAnimateIncomingMessages
    {
	    /// <summary>
	    /// Null until Show or SetScoreboardEntries assigns it. Only ShowResultStatistics and
	    /// HideResultStatistics check it for null.
	    /// </summary>
	    private IngameOptionsReferences refs;
		/// <summary>
		/// Cleared while a panel toggle is set from code, so OnActivateButtonEvent ignores any
		/// activate event raised by that change.
		/// </summary>
		private bool enableEvents = true;
		/// <summary>
		/// The panel shown for CurrentState, or null while the menu is OFF.
		/// </summary>
		private BaseIngameOptionsPanel currentPanel;

		[SerializeField]
		private int defaultSortOrder;

		/// <summary>
		/// Looked up from ScreenManager under "IngameOptions" at the end of Show.
		/// OnSocialButtonClicked closes it when it is open.
		/// </summary>
		private IngameOptionsScreen ingameOptions;
		/// <summary>
		/// Holds the value currentState had before the last SetSocialLogState call.
		/// OnSocialButtonClicked restores it when the panel is reopened.
		/// </summary>
		private SocialLogState lastState;
		private SocialLogState currentState;

		[SerializeField]
		private float panelFadeInTime = 0.25f;

		/// <summary>
		/// FadeMainPanel moves alpha at 1/fadeTime per second. With 2.0 seconds, a fade from 1 down
		/// to panelMinAlpha 0.5 takes one second.
		/// </summary>
		[SerializeField]
		private float panelFadeOutTime = 2.0f;

		[SerializeField]
		private float panelMinAlpha = 0.5f;

		[SerializeField]
		private float delayTillFadeOut = 3.0f;

		/// <summary>
		/// Canvas sorting order used while the mobile expandable panel is expanded.
		/// defaultSortOrder is used otherwise.
		/// </summary>
		[SerializeField]
		private int onTopSortOrder = 5;

		/// <summary>
		/// The alpha that FadeMainPanel is currently moving the main panel canvas group toward.
		/// </summary>
		private float targetPanelAlpha = 1f;

		public event Action OnQuitGameClicked;
		public event Action<OptionsState> OnScreenState;
		public event Action<bool> OnPanelVisible;

		public OptionsState CurrentState { get; private set; }

		public bool IsScreenInstanceShowing { get; private set; }

		public GameLogPanel GameLogPanel { get { return refs.gameLogPanel; } }

		public ChatPanel ChatPanel { get { return refs.chatPanel; } }

		public SocialLogState CurrentSocialLogState
		{
			get { return currentState; }
		}

		public ExpandablePanel GetExpandablePanel ()
		{
			return refs.mobileExpandOptions;
		}

		void Awake ()
		{
			Game.Instance.sceneTransition.SceneHasChanged += HandleSceneHasChanged;
		}

		/// <summary>
		/// A press of any mouse button closes the open menu unless the pointer is over a UI object
		/// or inside an active bounds rect. For example, a left click on empty game view while
		/// OPTIONS is open leads to CloseScreen.
		/// </summary>
		void Update ()
		{
			bool isDown = Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2);
			if (isDown && CurrentState != OptionsState.OFF && !Common.Unity.Utilities.Utilities.IsPointerOverGameObject())
			{
				bool isValid = true;
				foreach (var boundRectTx in refs.boundsRectTxs)
				{
					if (boundRectTx.gameObject.activeInHierarchy && RectTransformUtility.RectangleContainsScreenPoint(boundRectTx, Input.mousePosition))
					{
						isValid = false;
						break;
					}
				}

				if (isValid)
				{
					CloseScreen();
				}
			}
		}
		#region Screen State Management

		/// <summary>
		/// base.Show runs before refs is read from screenInstance, so every step after it depends
		/// on that call.
		/// </summary>
		public override void Show(Action onDone = null)
		{
			if (IngameTutorialController.Instance != null)
			{
				IngameTutorialController.Instance.HideWhileMenuIsOpen();
			}

			IsScreenInstanceShowing = true;

			base.Show(onDone);
			refs = screenInstance.GetComponentInChildren<IngameOptionsReferences>();

			// On desktop the options toggle is preselected with events muted. On mobile the
			// scoreboard button is hidden in rivals games, and the canvas order follows the expand
			// panel.
			if (GameRoot.IsDesktop())
			{
				enableEvents = false;
				refs.optionsPanel.Toggle.SetToggleIsOn(true, true);
				enableEvents = true;
			}
			else
			{
				refs.scoreboardButtonObject.SetActive(!SceneHelper.IsInRivalsGame);

				refs.mobileExpandOptions.PanelExpandStarted += OnMobilePanelExpanded;
				// Called once directly so the sort order matches the current expansion before any
				// expand event arrives.
				OnMobilePanelExpanded(refs.mobileExpandOptions);
			}
			refs.quitGamePanel.Setup();
			refs.quitGamePanel.ActivateButtonClickEvent += OnActivateButtonEvent;
			refs.quitGamePanel.CancelQuitButtonClickEvent += OnBackButton;
			refs.quitGamePanel.QuitButtonClickEvent += HandleOnQuitButtonClicked;
			// Each panel is set up and then hidden. SetOptionsScreenState(OFF) below keeps them
			// all closed until a state is chosen.
			refs.quitGamePanel.Hide();

			refs.almanacPanel.Setup();
			refs.almanacPanel.ActivateButtonClickEvent += OnActivateButtonEvent;
			refs.almanacPanel.Hide();

			refs.optionsPanel.Setup();
			refs.optionsPanel.ActivateButtonClickEvent += OnActivateButtonEvent;
			refs.optionsPanel.OnMusicSliderChangedEvent += HandleOnMusicSliderChangedEvent;
			refs.optionsPanel.OnSoundSliderChangedEvent += HandleOnSoundSliderChangedEvent;
			refs.optionsPanel.Hide();

			// This listener is removed when the rules overlay opens and is added back by
			// HideOverlay.
			refs.scenarioSpecialRulesButton.onClick.AddListener(OnScenarioSpecialRuleButtonClicked);

			if (refs.animator != null)
				refs.animator.SetTrigger("hide");

			// Hide mobile panel by default
			ShowMobilePanel(false);
			SetOptionsScreenState(OptionsState.OFF);

			// SocialLog
			refs.gameLogPanel.Setup(this);
		
			if (refs.socialButton != null)
			{
				refs.socialButton.gameObject.SetActive(true);
			}

			if (refs.chatToggle != null)
			{
				// Only a toggle turning on changes the state. Hide removes all listeners from both
				// toggles.
				refs.chatToggle.onValueChanged.AddListener((toggled) => 
				{
					if(toggled)
					{
						SetSocialLogState(SocialLogState.CHAT);
					}
				});
			}

			if (refs.gameLogToggle != null)
			{
				refs.gameLogToggle.onValueChanged.AddListener((toggled) => 
				{
					if(toggled)
					{
						SetSocialLogState(SocialLogState.GAME_LOG);
					}
				});
			}

			SetupPanel();
			// The panel is first snapped to its default position, then opened in chat. In chat,
			// SetSocialLogState moves it to its target position.
			SetSocialLogState(SocialLogState.CHAT);
		


			if(refs.backButton != null)
			{
				refs.backButton.onClick.AddListener(HandleOnBackButtonClicked);
			}

		
			if(refs.socialButton != null)
			{
				refs.socialButton.onClick.AddListener(OnSocialButtonClicked);
			}

		
			// GameLogPanel and ChatPanel read from refs, so these lines rely on the lookup above.
			GameLogPanel.OnMessageButtonClickedEvent += HandleOnGameLogMessageButtonClicked;

			ChatPanel.ClearEntries();
			ChatPanel.Init();

			ingameOptions = ScreenManager.Instance.GetScreen<IngameOptionsScreen>("IngameOptions");

			HideResultStatistics();

			Common.Unity.Utilities.Utilities.SetNavigationModeToNone(this);
		}

		/// <summary>
		/// IsScreenInstanceShowing is cleared only in the base.Hide completion callback, after
		/// onDone runs, not at once.
		/// </summary>
		public override void Hide(Action onDone = null)
		{
			base.Hide(() => 
			{
				if (onDone != null)
				{
					onDone();
				}
				IsScreenInstanceShowing = false;
			});

			if (refs.animatorToggles != null)
				refs.mobileExpandOptions.PanelExpandStarted -= OnMobilePanelExpanded;

			refs.scenarioSpecialRulesButton.onClick.RemoveListener(OnScenarioSpecialRuleButtonClicked);

			refs.quitGamePanel.Deregister();
			refs.quitGamePanel.ActivateButtonClickEvent -= OnActivateButtonEvent;
			refs.quitGamePanel.CancelQuitButtonClickEvent -= OnBackButton;
			refs.quitGamePanel.QuitButtonClickEvent -= HandleOnQuitButtonClicked;

			refs.almanacPanel.Deregister();
			refs.almanacPanel.ActivateButtonClickEvent -= OnActivateButtonEvent;

			refs.optionsPanel.Deregister();
			refs.optionsPanel.ActivateButtonClickEvent -= OnActivateButtonEvent;
			refs.optionsPanel.OnMusicSliderChangedEvent -= HandleOnMusicSliderChangedEvent;
			refs.optionsPanel.OnSoundSliderChangedEvent -= HandleOnSoundSliderChangedEvent;

				if(refs.backButton != null)
				{
					refs.backButton.onClick.RemoveListener(HandleOnBackButtonClicked);
				}

			
				if(refs.socialButton != null)
				{
					refs.socialButton.onClick.RemoveListener(OnSocialButtonClicked);
				}

			
				if(refs.chatToggle != null)
				{
					// RemoveAllListeners also removes any other listeners added to these toggles,
					// not just the lambdas added in Show.
					refs.chatToggle.onValueChanged.RemoveAllListeners();
				}

		
				if(refs.gameLogToggle != null)
				{
					refs.gameLogToggle.onValueChanged.RemoveAllListeners();
				}

			GameLogPanel.OnMessageButtonClickedEvent -= HandleOnGameLogMessageButtonClicked;

			ChatPanel.DeInit();
		}

		/// <summary>
		/// The expand panel is toggled only when the requested state differs from IsExpanded.
		/// Calling show=true on an already expanded panel does nothing.
		/// </summary>
		public void ShowMobilePanel(bool show)
		{
			if (refs.mobileAnimator != null)
			{
				refs.mobileAnimator.SetBool("show", show);
			}

			if (refs.mobileExpandOptions != null)
			{
				if ((!show && refs.mobileExpandOptions.IsExpanded) ||
					(show && !refs.mobileExpandOptions.IsExpanded))
				{
					refs.mobileExpandOptions.Show(show);
				}
			}
		}
		#endregion

		#region Screen Actions
		/// <summary>
		/// The listener is removed before it is added, so it ends up registered once whether or not
		/// it was still attached.
		/// </summary>
		private void HideOverlay()
		{
			refs.scenarioSpecialRulesButton.onClick.RemoveListener(OnScenarioSpecialRuleButtonClicked);
			refs.scenarioSpecialRulesButton.onClick.AddListener(OnScenarioSpecialRuleButtonClicked);
			OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
		}
		#endregion
        
		#region external
		public bool IsScreenOpen()
		{
			return CurrentState != OptionsState.OFF;
		}

		public void ClearList()
		{
			refs.almanacPanel.ClearList();
		}

		public void CloseScreen()
		{
			OnBackButton();
		}

		/// <summary>
		/// Acts as a toggle. From OFF it opens OPTIONS on desktop; on mobile the chosen state is
		/// also OFF, so the menu stays closed. From any other state it closes the menu.
		/// </summary>
		public void OpenDefaultMenuState()
		{
			if (CurrentState == OptionsState.OFF)
			{
				if (IngameTutorialController.Instance != null)
				{
					// The tutorial is told to wait only when it is not blocking the options
					// button.
					if(IngameTutorialController.Instance.IsOptionsButtonBlocked() == false)
					{
						IngameTutorialController.Instance.WaitWhileMenuIsOpen(true);
					}
				}

				OptionsState stateOnOpen = GameRoot.IsDesktop() ? OptionsState.OPTIONS : OptionsState.OFF;
				SetOptionsScreenState(stateOnOpen);

				if (IngameTutorialController.Instance != null)
				{
					IngameTutorialController.Instance.HideWhileMenuIsOpen();
				}
			}
			else
			{

				if (IngameTutorialController.Instance != null)
				{
					IngameTutorialController.Instance.WaitWhileMenuIsOpen(false);
				}
				SetOptionsScreenState(OptionsState.OFF);

			}
		}

		public void SetAlmanacCategories(List<Category> categories)
		{
			refs.almanacPanel.SetCategories(categories);
		}

		/// <summary>
		/// The state changes first so the almanac panel is shown. The toggle is then synced with
		/// events muted, so the switch does not happen twice, before the entry is opened.
		/// </summary>
		public void GotoAlmanacEntry(string entryId)
		{
			SetOptionsScreenState(OptionsState.ALMANAC);
			enableEvents = false;
			refs.almanacPanel.Toggle.SetToggleIsOn(true, true);
			enableEvents = true;
			refs.almanacPanel.GotoEntry(entryId);
		}

		/// <summary>
		/// In a game, camera control by the user is enabled only while the state is OFF.
		/// </summary>
		public void SetOptionsScreenState(OptionsState state, bool setOtherHudsVisibility = true)
		{
			if (SceneHelper.IsInGame)
			{
				CameraController.Instance.EnableUserControlling = (state == OptionsState.OFF);
			}

			// cleanup first
			if (currentPanel != null && state != CurrentState)
			{
				// The old panel is hidden only on a real state change. Asking for the current
				// state again simply calls Show on the same panel.
				currentPanel.Hide();
			}

			// now set the new panel
			switch (state)
			{
				case OptionsState.ALMANAC:
					currentPanel = refs.almanacPanel;
				break;
				
				case OptionsState.OPTIONS:
					currentPanel = refs.optionsPanel;
				break;

				case OptionsState.QUITGAME:
					currentPanel = refs.quitGamePanel;
				break;

				case OptionsState.OFF:
					currentPanel = null;

					if (IngameTutorialController.Instance)
					{
						IngameTutorialController.Instance.ShowAfterMenuIsClosed();
					}
				break;
			}
			if (currentPanel != null)
			{
				currentPanel.Show();
			}

			if (refs.animator != null)
			{
				var openMenu = state != OptionsState.OFF;

				if(openMenu)
				{
					refs.animator.SetTrigger("show");
				}
				else
				{
					refs.animator.SetTrigger("hide");
				}
			}

            bool isMobile = !GameRoot.IsDesktop();
            // On desktop, opening any menu panel turns the global social log off.
            if (setOtherHudsVisibility && state != OptionsState.OFF && !isMobile)
			{
				Unity.UI.SocialLog.SocialLog.Instance.SetScreenState(SocialLogState.OFF, false);
			}

            // CurrentState is written only after the comparison above, which needs the old value,
            // and before the event, so handlers see the new state.
            CurrentState = state;
            if (OnScreenState != null)
            {
                OnScreenState(CurrentState);
            }
		}
		#endregion

		#region delegates
		/// <summary>
		/// Options panel setup is deferred until the player controller reports that the game has
		/// started.
		/// </summary>
		private void HandleSceneHasChanged(NextScene scene)
		{
			if (UnityPlayerController.Instance != null)
			{
				UnityPlayerController.Instance.WhenGameStarted(this, OnSetupScreen);
			}
		}

		private void OnSetupScreen(DelayedControllerEvent delayedEvent)
		{
			refs.optionsPanel.Setup(delayedEvent);
		}
		#endregion

		#region utility
		private void HandleOnMusicSliderChangedEvent(float obj)
		{
		    // The slider value is written straight into the game options. This relies on
		    // gameOptions being of this options type.
		    CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
		    options.CurrentMusicVolume = obj;
		}

		private void HandleOnSoundSliderChangedEvent(float obj)
		{
		    CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
		    options.CurrentSoundVolume = obj;
		}

		private void OnScenarioSpecialRuleButtonClicked()
		{
			// When an almanac entry exists for the scenario, it is shown in a scrollable overlay.
			// The listener is removed so repeat clicks do nothing until HideOverlay runs. With no
			// entry, nothing happens.
			Entry scenarioEntry = MonoBehaviourSingleton<AlmanacController>.Instance.GetEntryByID(ScenarioSetupComponent.Instance.Scenario.AlmanacID);
			if (scenarioEntry != null)
			{
				OverlaySetup setup = OverlaySetup.CreateSimple(OverlayType.INGAME_SCROLLABLE, scenarioEntry.Text, scenarioEntry.Name);
				setup.ConfirmAction = HideOverlay;
				OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup, false);
				refs.scenarioSpecialRulesButton.onClick.RemoveListener(OnScenarioSpecialRuleButtonClicked);
			}
		}

		private void OnActivateButtonEvent(OptionsState state, bool selected)
		{
			// Only selection events count, and only while enableEvents is set.
			if (enableEvents && selected)
			{
				SetOptionsScreenState(state);
			}
		}

		/// <summary>
		/// Reached from CloseScreen and from the quit panel's cancel button.
		/// </summary>
		private void OnBackButton()
		{
			SetOptionsScreenState(OptionsState.OFF);
			if (IngameTutorialController.Instance != null)
			{
				IngameTutorialController.Instance.WaitWhileMenuIsOpen(false);
			}
		}

		private void HandleOnQuitButtonClicked()
		{
			if (OnQuitGameClicked != null)
			{
				OnQuitGameClicked();
			}
		}

		private void OnMobilePanelExpanded(ExpandablePanel panel)
		{
			refs.canvas.sortingOrder = panel.IsExpanded ? onTopSortOrder : defaultSortOrder;
		}

		public void BeginWhisperChat(string playerID, string displayName, bool isOnline)
		{
			refs.chatPanel.BeginExternalWhisperChat(new PlayerIDNamePair(playerID, displayName, isOnline));
			SetSocialLogState(SocialLogState.CHAT);
		}

		/// <summary>
		/// After the delay, StopAllCoroutines stops every coroutine on this behaviour, including a
		/// running fade, before the fade-out starts. Then the chat filter and the social log are
		/// closed.
		/// </summary>
		private IEnumerator WaitForFadeOut()
		{
			yield return new WaitForSeconds(delayTillFadeOut);

			StopAllCoroutines();
			if(refs.mainPanelCanvasGroup != null)
			{
				StartCoroutine(FadeMainPanel(panelFadeOutTime, panelMinAlpha));
			}
			ChatPanel.CloseFilterPanel();
			SetSocialLogState(SocialLogState.OFF, false);
		}

		private IEnumerator FadeMainPanel(float fadeTime, float alpha)
		{
			targetPanelAlpha = alpha;
			// If fadeTime is zero or negative, the speed falls back to 1 alpha per second.
			float speed = fadeTime > 0 ? 1f / fadeTime : 1f;
			
			while(!Mathf.Approximately(refs.mainPanelCanvasGroup.alpha, targetPanelAlpha))
			{
				refs.mainPanelCanvasGroup.alpha = Mathf.MoveTowards(refs.mainPanelCanvasGroup.alpha, targetPanelAlpha, speed * Time.deltaTime);
				yield return new WaitForEndOfFrame();
			}
			// The final value is set exactly, because Mathf.Approximately can end the loop
			// slightly short of the target.
			refs.mainPanelCanvasGroup.alpha = targetPanelAlpha;
		}

		public void AnimateSocialButton()
		{
			// The highlight is shown only while the social log is closed.
			if(currentState == SocialLogState.OFF && refs.socialButton != null)
			{
				refs.socialButton.GetComponent<CyrevioButtonAnimationController>().ShowHighlight();
			}
		}
		#endregion

		private void HandleOnBackButtonClicked()
		{
			SetSocialLogState(SocialLogState.OFF);
		}

		private void OnSocialButtonClicked()
		{
			if(refs.socialButton != null)
			{
				refs.socialButton.GetComponent<CyrevioButtonAnimationController>().ShowNormal();
			}

			// Works as a toggle with memory. If CHAT is open, a click closes it and lastState
			// becomes CHAT, so the next click reopens CHAT. If nothing was open before, the click
			// opens GAME_LOG.
			if (currentState != SocialLogState.OFF)
			{
				SetSocialLogState(SocialLogState.OFF);
			}
			else if (lastState != SocialLogState.OFF)
			{
				SetSocialLogState(lastState);
			} 
			else
			{
				SetSocialLogState(SocialLogState.GAME_LOG);
			}

			if(ingameOptions.IsScreenOpen())
			{
				ingameOptions.CloseScreen();
			}
        }

		private void HandleOnGameLogMessageButtonClicked(bool selected)
		{
			if(selected)
			{
				SetSocialLogState(SocialLogState.GAME_LOG);
			}
		}

		/// <summary>
		/// OFF leaves the panels' active flags unchanged; it only moves the panel back and hides
		/// the back button. Panel activation uses the requested state before the out-of-game
		/// rewrite below. So asking for GAME_LOG outside a game activates the game log but records
		/// CHAT.
		/// </summary>
		public void SetSocialLogState(SocialLogState state, bool setOtherHudsVisibility = true)
		{
			if (state != SocialLogState.OFF)
			{
				refs.chatPanel.gameObject.SetActive(state == SocialLogState.CHAT);
				refs.gameLogPanel.gameObject.SetActive(state == SocialLogState.GAME_LOG);

				refs.chatToggle.SetToggleIsOn(state == SocialLogState.CHAT, true);
				refs.gameLogToggle.SetToggleIsOn(state == SocialLogState.GAME_LOG, true);
			}


			if (state == SocialLogState.CHAT)
			{
				refs.chatPanel.DeactivateNewMessageIndicator();
				refs.chatPanel.ActivateInputField();
			}
			else if (state == SocialLogState.GAME_LOG)
			{
				refs.gameLogPanel.DeactivateNewMessageIndicator();
			}

			if (state == SocialLogState.GAME_LOG || state == SocialLogState.CHAT)
			{
				if (!SceneHelper.IsInGame)
				{
					state = SocialLogState.CHAT;
				    
				}
			}

			if(refs.positionAnimation != null)
			{
				if(state != SocialLogState.OFF)
				{
					refs.positionAnimation.GotoTargetPosition();
				}
				else
				{
					refs.positionAnimation.GotoDefaultPosition();
				}
			}

			if(refs.backButton != null)
			{
				refs.backButton.gameObject.SetActive(state != SocialLogState.OFF);
			}

			// lastState is overwritten even when the state is unchanged. Calling CHAT twice leaves
			// both lastState and currentState as CHAT.
			lastState = currentState;
			currentState = state;

			// On mobile, chat also switches on the mobile social log toggle.
			if (GameRoot.IsMobile() && state == SocialLogState.CHAT)
			{
				refs.chatToggle.SetToggleIsOn(true, true);
				refs.mobileSocialLogToggle.SetToggleIsOn(true, true);
			}

			if (OnPanelVisible != null)
				 OnPanelVisible(state != SocialLogState.OFF);
		}

		private void SetupPanel()
		{
			if(refs.positionAnimation != null)
			{
				refs.positionAnimation.GotoDefaultPositionInstantly();
			}
		}

		/// <summary>
		/// Does nothing before refs exists. Otherwise it expands the mobile panel before filling
		/// the statistics.
		/// </summary>
		public void ShowResultStatistics(ServerStatistics serverStats, DelayedControllerEvent delayedEvent, List<PlayerStatistics> playerStats)
		{
			if (refs != null && refs.statisticsPanel != null)
			{
				ShowMobilePanel(true);
				refs.statisticsPanel.SetupStatistics(serverStats, delayedEvent, playerStats);
			}
		}

		public void HideResultStatistics()
		{
			if (refs != null && refs.statisticsPanel != null)
			{
				refs.statisticsPanel.Hide();
			}
		}

		public void SetScoreboardEntries(DelayedControllerEvent delayedEvent)
		{
			// refs is resolved here as well, so this works before Show as long as screenInstance
			// exists.
			refs = screenInstance.GetComponentInChildren<IngameOptionsReferences>();
			if (refs.scoreboard != null)
			{
				refs.scoreboard.InstantiatePlayerScores(delayedEvent);
			}
		}
	}
}
