/*
 * Runs the lobby screen for a customizable match. On Show it finds the scene's
 * BaseCustomizableMatchReferences, wires the players panel, the player-selection panel and the
 * option toggles and sliders to private handlers, and Hide detaches them again. Handlers turn UI
 * actions into the public add, remove, select, reorder and cancel events. Every option change goes
 * through TrySendValueChangedEvent, which raises CustomMatchValueChanged unless disableEvents is
 * set. SetupFromGameInfo, SetTurnTimer and SetVictoryPoints set that flag while they write values,
 * and the getters convert slider positions back into seconds and victory points.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using GameHub.Misc;
using Common.GameLogic;
using Common.Screens;
using Common.Screens.Overlay;
using UnityGameBase.Core.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace GameHub.Screens
{

    /// <summary>
    /// Holds the scene widgets for the lobby; the screen finds it among the screen instance's
    /// children on Show, and uses every field except mobileTooltipContainer without a null check.
    /// </summary>
    public class BaseCustomizableMatchReferences : BaseMatchReferences
    {
        public BaseMatchSelectPlayersPanel selectPlayersPanel;
        public MatchPlayersPanel playersPanel;
        public UnityGameBase.Core.XUI.Toggle friendlyRobberToggle;
        public UnityGameBase.Core.XUI.Toggle diceModeToggle;
        public UnityGameBase.Core.XUI.Toggle randomMapToggle;
        public UnityGameBase.Core.XUI.Toggle turnTimerToggle;
        /// <summary>
        /// Whole-number steps from 0 to 4, each worth 30 seconds on top of a 40-second base.
        /// </summary>
        public UnityGameBase.Core.XUI.Slider turnTimerSlider;
        public UnityGameBase.Core.XUI.LocalizedTextComponent turnTimerText;
        public CanvasGroup turnTimerCanvasGroup;
        public CanvasGroup victoryCanvasGroup;
        public UnityGameBase.Core.XUI.LocalizedTextComponent victoryPointsText;
        /// <summary>
        /// Offset from the match's default victory points, from -4 to 4 as set up in Show.
        /// </summary>
        public UnityGameBase.Core.XUI.Slider victoryPointsSlider;
        public Common.Unity.UI.ToolTips.ToolTipComponent startButtonTooltip;
        public GameObject mobileTooltipContainer;
    }

	public class BaseCustomizableMatchScreen : BaseMatchScreen
	{
		BaseCustomizableMatchReferences customizableRefs;
		/// <summary>
		/// While true, option changes do not raise CustomMatchValueChanged; set around code that
		/// writes UI values itself.
		/// </summary>
		protected bool disableEvents = false;
		/// <summary>
		/// Added to the victory-points slider offset; stays 0 until SetVictoryPoints supplies the
		/// match default.
		/// </summary>
		int defaultVictoryPoints = 0;

		/// <summary>
		/// Gates input on the turn-timer controls; Start sets it to true, and subclasses can change
		/// it through the protected setter.
		/// </summary>
		public bool IsLocalPlayerLobbyOwner { get; protected set; }

		public int MinPlayers { get; set; }

		int maxPlayers = 0;
		public int MaxPlayers {
			get {
				return this.maxPlayers;
			}
			set {
				this.maxPlayers = value;
				// Forwards only once Show has fetched the references; a value set earlier is
				// pushed to the panel by Show instead.
				if (customizableRefs != null)
					customizableRefs.playersPanel.MaxPlayers = value;
			}
		}

		void Start()
		{
			IsLocalPlayerLobbyOwner = true;
		}
		
		public override void Show(Action onDone = null)
		{
			base.Show(onDone);
			// screenInstance is read only after the base Show has run.
			customizableRefs = screenInstance.GetComponentInChildren<BaseCustomizableMatchReferences>();

			BaseMatchSelectPlayersPanel selectPlayersPanel = customizableRefs.selectPlayersPanel;
			selectPlayersPanel.AddPlayerContextEvent += OnAddPlayer;
			selectPlayersPanel.CloseEvent += OnPlayerSelectionCancelled;

			customizableRefs.playersPanel.MaxPlayers = MaxPlayers;
			customizableRefs.playersPanel.AddNewPlayerEvent += OnAddNewPlayerClick;
			customizableRefs.playersPanel.RemovePlayerEvent += OnRemovePlayerClick;
			customizableRefs.playersPanel.SortOrderChanged += OnSortOrderChanged;

			customizableRefs.diceModeToggle.onValueChanged.AddListener(OnValueCheckboxChanged);
			customizableRefs.friendlyRobberToggle.onValueChanged.AddListener(OnValueCheckboxChanged);
            customizableRefs.randomMapToggle.onValueChanged.AddListener(OnValueCheckboxChanged);


			// Starts with the timer off and applies the matching canvas-group state by a direct
			// call, before the listener is attached.
			customizableRefs.turnTimerToggle.SetToggleIsOn(false, true);
			OnTurnTimerCheckboxChanged(false);
			customizableRefs.turnTimerToggle.onValueChanged.AddListener(OnTurnTimerCheckboxChanged);
	
			customizableRefs.turnTimerSlider.wholeNumbers = true;
			customizableRefs.turnTimerSlider.minValue = 0;
			int maxValue = 4;
			customizableRefs.turnTimerSlider.maxValue = maxValue;
			// Defaults to the top step, 40 + 4 × 30 = 160 seconds, which is shown once the timer
			// is switched on.
			customizableRefs.turnTimerSlider.value = maxValue;
			customizableRefs.turnTimerSlider.onValueChanged.AddListener(OnTurnTimerChanged);
            customizableRefs.victoryPointsSlider.wholeNumbers = true;
            int maxVictoryChouldownPointsValue = 4;
            // Symmetric around the default: with a default of 10, the slider covers 6 to 14
            // points.
            customizableRefs.victoryPointsSlider.minValue = -maxVictoryChouldownPointsValue;
            customizableRefs.victoryPointsSlider.maxValue = maxVictoryChouldownPointsValue;
            customizableRefs.victoryPointsSlider.value = 0;
			customizableRefs.victoryPointsSlider.onValueChanged.AddListener(OnVictoryPointsChanged);
			OnVictoryPointsChanged(0);
			
			StopPlayersPanels();
		}

		public override void Hide(Action onDone = null)
		{
			// Mirrors Show by detaching every handler it added; the base Hide runs last.
			customizableRefs.diceModeToggle.onValueChanged.RemoveListener(OnValueCheckboxChanged);
			customizableRefs.friendlyRobberToggle.onValueChanged.RemoveListener(OnValueCheckboxChanged);
            customizableRefs.randomMapToggle.onValueChanged.RemoveListener(OnValueCheckboxChanged);
			customizableRefs.playersPanel.AddNewPlayerEvent -= OnAddNewPlayerClick;
			customizableRefs.playersPanel.RemovePlayerEvent -= OnRemovePlayerClick;
			customizableRefs.playersPanel.SortOrderChanged -= OnSortOrderChanged;

			StopPlayersPanels();

			customizableRefs.turnTimerToggle.onValueChanged.RemoveListener(OnTurnTimerCheckboxChanged);
			customizableRefs.turnTimerSlider.onValueChanged.RemoveListener(OnTurnTimerChanged);
			customizableRefs.victoryPointsSlider.onValueChanged.RemoveListener(OnVictoryPointsChanged);

			BaseMatchSelectPlayersPanel selectPlayersPanel = customizableRefs.selectPlayersPanel;
			selectPlayersPanel.AddPlayerContextEvent -= OnAddPlayer;
			selectPlayersPanel.CloseEvent -= OnPlayerSelectionCancelled;
			
			base.Hide(onDone);
		}

        public virtual void SetStartButtonInteractable(bool interactable)
        {
            customizableRefs.startButton.interactable = interactable;
        }

        public virtual void SetTooltipForStartButton(Color color, string toolTip, string toolTipHeader)
        {
            customizableRefs.startButtonTooltip.Text = toolTip;
            customizableRefs.startButtonTooltip.HeadlineText = toolTipHeader;
            customizableRefs.startButtonTooltip.HeadlineColor = color;
            // Headline and arrow appear only when a header is given; the mobile container is shown
            // whenever the body text is non-empty.
            customizableRefs.startButtonTooltip.ShowHeadlineAndArrow = !string.IsNullOrEmpty(toolTipHeader);
            if (customizableRefs.mobileTooltipContainer != null && customizableRefs.startButton.gameObject.activeInHierarchy)
                customizableRefs.mobileTooltipContainer.SetActive(!string.IsNullOrEmpty(toolTip));
        }
		
        #region Event Callbacks

		public event Action AddNewPlayerClickEvent;
        public event Action<PlayerDetails, List<PlayerDetails>> RemovePlayerClickEvent;
    	public event Action<PlayerDetails, List<PlayerDetails>> PlayerSelectedEvent;
        public event Action<List<string>> SortOrderChanged;
        public event Action PlayerSelectionCancelledEvent;
        public event Action CustomMatchValueChanged;
        public event Action<Error> ErrorEvent;

		public virtual void SetupFromGameInfo (GameInformation gi)
		{
			// Copies a GameInformation into the controls with events suppressed, so these writes
			// are not reported as user edits.
			disableEvents = true;
			customizableRefs.diceModeToggle.SetToggleIsOn(gi.DiceMode, true);
			customizableRefs.friendlyRobberToggle.SetToggleIsOn(gi.FriendlyRobber, true);
  			customizableRefs.randomMapToggle.SetToggleIsOn(gi.UseShuffleMap, true);

			// Kept last: SetTurnTimer sets disableEvents back to false when it returns, so
			// anything placed after it would run unsuppressed.
			SetTurnTimer(gi.UseTurnTimer, gi.TurnTime);
		    disableEvents = false;
		}

		public void ShowPlayersInvited (GameInformation gameInfo, List<PlayerDetails> players, string hostId, List<PlayerDetails> invited = null, List<string> ready = null)
		{
			// Swaps the selection panel for the slot list, filled in SortedPlayerIds order along
			// with the host id and the optional invited and ready lists.
			customizableRefs.selectPlayersPanel.Hide(false);
			customizableRefs.playersPanel.UpdateListOfSlots (gameInfo.SortedPlayerIds, players, hostId, invited, ready);
			customizableRefs.playersPanel.Show();
		}

		public void ShowPlayersSelection (List<PlayerDetails> players, PlayerSelectionSlotType slotType)
		{
			// The reverse of ShowPlayersInvited: hides the slot list and opens the selection panel
			// for the given slot type.
			customizableRefs.playersPanel.Hide();
			BaseMatchSelectPlayersPanel panel = customizableRefs.selectPlayersPanel;
			panel.CurrentSlotEntryType = slotType;
			panel.gameObject.SetActive(true);
			panel.UpdateListOfSlots (players, false, true, false);
			panel.Show();
		}

		public void StopPlayersPanels()
		{
			customizableRefs.selectPlayersPanel.Hide(false);
		}

		void OnAddNewPlayerClick()
		{
			TrySend(AddNewPlayerClickEvent);
		}

		void OnRemovePlayerClick(PlayerDetails p)
		{
			if (RemovePlayerClickEvent != null)
			{
				var players = customizableRefs.playersPanel.AllPlayersList;
				RemovePlayerClickEvent(p, players);
			}
		}

		void OnAddPlayer (PlayerDetails p)
		{
			// check for duplicates
			var alreadyContainedEntry = customizableRefs.playersPanel.AllPlayersList.Find(details => details.Id == p.Id);
			// A player whose Id is already listed is ignored, and no error is shown.
			if (alreadyContainedEntry != null)
			{
				return;
			}
        
			if (p.IsInGame)
			{
                ShowError(new Error(ErrorCode.PlayerAlreadyInGame));
				return;
			}

			// Only the first entry of SelectedExpansions is checked: when it is the base game, the
			// expansion test is skipped; otherwise the player must pass HasExpansions for the
			// selected set.
			var expansions = CommonNetworking.Instance.MatchConnecting.GameInfo.SelectedExpansions;
			var expansionEnumerator = expansions.GetEnumerator();
			expansionEnumerator.MoveNext();
			var expansion = expansionEnumerator.Current;
			if (expansion != ExpansionsEnum.CyrevioBaseGame && p.HasExpansions(expansions) == false)
			{
                ShowError(new Error(ErrorCode.PlayerMissingExpansion));
				return;
			}
			
			StopPlayersPanels();
        
			if (PlayerSelectedEvent != null)
			{
				var players = customizableRefs.playersPanel.AllPlayersList;
				// The player is appended to the panel's list before the list is handed on, so
				// subscribers see a roster that includes p.
				players.Add(p);
				PlayerSelectedEvent(p, players);
			}
		}

		void OnPlayerSelectionCancelled ()
		{
			StopPlayersPanels();
			if (PlayerSelectionCancelledEvent != null)
				PlayerSelectionCancelledEvent();
		}

		void OnSortOrderChanged (List<string> sortedPlayerIds)
		{
			if (SortOrderChanged != null)
				SortOrderChanged(sortedPlayerIds);
		}

		void OnTurnTimerChanged(float value)
		{
			BackButtonHandler.Blocked = true;
			// Step to seconds: step 0 gives 40, and step 2 gives 40 + 2 × 30 = 100.
			int turnTime = 40 + (int)(value) * 30;
			SetTurntimerText(turnTime);
			TrySendValueChangedEvent();
		}

		void SetTurntimerText(int turnTimer = 0)
		{
            string text = new LString("custom_match_round_timer").ToString() + ": ";
			// Shows "off" when the toggle is off and also when the time is not positive.
			if (turnTimer > 0 && customizableRefs.turnTimerToggle.isOn)
			{
				text += turnTimer + " " + (string) new LString("custom_match_round_timer_seconds");
			}
			else
			{
				text += (string) new LString("ingame_option_off");
			}
			customizableRefs.turnTimerText.text = text;
		}

		public int GetTurnTime()
		{
			// Returns 0 when the timer is off; otherwise it uses the same formula as
			// OnTurnTimerChanged, so step 3 gives 130.
			if (customizableRefs.turnTimerToggle.isOn)
			{
				float turnTime = (40 + 30 * customizableRefs.turnTimerSlider.value);
				return (int)turnTime;
			}
			else
				return 0;
		}
		
		void OnTurnTimerCheckboxChanged(bool isChecked)
		{
			CanvasGroup group = customizableRefs.turnTimerCanvasGroup;
			// Input needs both the toggle on and lobby ownership, while raycast blocking and the
			// half-alpha dimming follow the toggle alone.
			group.interactable = isChecked && IsLocalPlayerLobbyOwner;
			group.blocksRaycasts = isChecked;
			group.alpha = isChecked ? 1 : 0.5f;

			customizableRefs.turnTimerSlider.interactable = IsLocalPlayerLobbyOwner;
			// Redraws the label so it switches between seconds and "off" together with the toggle.
			OnTurnTimerChanged (customizableRefs.turnTimerSlider.value);

			TrySendValueChangedEvent();
		}

		protected virtual void SetTurnTimer(bool enabledTurnTime, int turntime)
		{
            disableEvents = true;
			// Reverses the step formula with integer division: 100 seconds gives (100 - 40) / 30 =
			// 2, and 90 seconds truncates to step 1.
			int value = (turntime - 40) / 30;
			// The slider is set before the toggle, so the checkbox handler below draws the label
			// from the new step.
			customizableRefs.turnTimerSlider.value = value;
			customizableRefs.turnTimerToggle.SetToggleIsOn(enabledTurnTime, true);
			OnTurnTimerCheckboxChanged(enabledTurnTime);
			disableEvents = false;
		}

		void OnVictoryPointsChanged(float value)
		{
			BackButtonHandler.Blocked = true;
			// Slider offset plus default: an offset of -2 with a default of 10 shows 8.
			int victoryPoints = (int)(value) + defaultVictoryPoints;
			SetVictoryPointsText(victoryPoints);
			TrySendValueChangedEvent();
		}

		void SetVictoryPointsText(int victoryPoints)
		{
			string text = (string) new LString("mainmenu_automatch_victorypoints") + ": " + victoryPoints;
			customizableRefs.victoryPointsText.text = text;
		}

		public int GetVictoryPoints()
		{
			int value = (int)customizableRefs.victoryPointsSlider.value;
			// Same sum as the label, so an offset of 3 with a default of 10 returns 13.
			return value + defaultVictoryPoints;
		}

		protected virtual void SetVictoryPoints(int defaultVP, int currentVP)
		{
            disableEvents = true;
			// The default is stored before the offset is computed, because OnVictoryPointsChanged
			// adds it back: a default of 10 and a current value of 12 put the slider at 2 and the
			// label at 12.
			defaultVictoryPoints = defaultVP;
			int value = currentVP - defaultVP;
			customizableRefs.victoryPointsSlider.value = value;
			OnVictoryPointsChanged(value);
            disableEvents = false;
		}

		public bool GetFriendlyRobberCheckbox()
		{
			return customizableRefs.friendlyRobberToggle.isOn;
		}

		public bool GetRandomMapCheckbox()
		{
			return customizableRefs.randomMapToggle.isOn;
		}

		public bool GetDiceModeCheckbox()
		{
			return customizableRefs.diceModeToggle.isOn;
		}

		void OnValueCheckboxChanged(bool arg0)
		{
			TrySendValueChangedEvent();
		}

		void TrySend(Action<PlayerDetails> action, PlayerDetails details)
		{
			if (action != null)
				action(details);
		}

		void TrySend(Action<PlayerDetails, List<PlayerDetails>> action, PlayerDetails p, List<PlayerDetails> players)
		{
			if (action != null)
				action(p, players);
		}

		void TrySendValueChangedEvent()
		{
			// The single exit for option changes; it does nothing while disableEvents is set or
			// when there are no subscribers.
			if (!disableEvents)
			{
				if (CustomMatchValueChanged != null)
				{
					CustomMatchValueChanged();
				}
			}
		}

        void ShowError(Error error)
        {
            LString errorTitle = new LString("error_header");
            OverlaySetup overlaySetup = OverlaySetup.CreateWithOrientation(OverlayType.INGAME_ERROR, error.Description, errorTitle, HideOverlay);
            // Any window-layer overlay is hidden before the error is enqueued; HideOverlay is
            // handed to the setup as its callback.
            if (OverlayGenerator.Instance.IsShowingOverlay(OverlayLayer.WINDOW))
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlaySetup);
        }

        void HideOverlay()
        {
            OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
        }

		#endregion

	}
}
