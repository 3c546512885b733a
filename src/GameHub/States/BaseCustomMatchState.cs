/*
 * Runs the custom-match lobby screen. On opening it cancels matchmaking, creates or rejoins a
 * lobby, and subscribes to lobby, network, friends and screen events, and it removes all of them
 * again on closing. Edits made on the screen are written into the shared match GameInfo and pushed
 * out with UpdateGameInfo. Lobby and friends updates lead to UpdateUI, which redraws either the
 * invited-players panel or the player picker and then decides whether Start can be pressed. When a
 * game starts, the state waits for match setup to finish and then switches to the load state that
 * matches the selected expansions.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic;
using Common.Net;
using Common.Screens;
using Common.Screens.Chat;
using Common.Screens.Overlay;
using Common.Tutorials;
using Common.Unity;
using Common.Unity.Utilities;
using GameHub.Controllers;
using GameHub.Misc;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase.Core;
using UnityGameBase.Core.Globalization;

namespace GameHub.States
{
	public abstract class BaseCustomMatchState : BaseMatchState<CommonCustomMatchScreen>
	{
		/// <summary>
		/// True while the player picker lists AI templates rather than online human players.
		/// </summary>
		private bool isAiSelectionActive;
		/// <summary>
		/// When true, UpdateUI shows the picker of players to add instead of the invited-players
		/// panel. Every action that goes back to the panel sets it to false.
		/// </summary>
		private bool isSelectingPlayer;
		/// <summary>
		/// Name filter for the picker, applied without regard to case. It starts empty, which means
		/// no filtering.
		/// </summary>
		private string playerSearch;
		/// <summary>
		/// Online human candidates for invitation, rebuilt whenever friends or guild details are
		/// refreshed.
		/// </summary>
		private List<PlayerDetails> playersList = new List<PlayerDetails>();
		/// <summary>
		/// Set to true only when this state's own CreateLobby call succeeded. It decides whether
		/// options are saved on close.
		/// </summary>
		private bool createdLobby;

		protected BaseCustomMatchState(string name)
			: base(name, "CommonCustomMatch")
		{
			this.playerSearch = string.Empty;
		}

		protected override string ScreenName
		{
			get { return "CommonCustomMatch"; }
		}

		protected override bool ExclusiveScenarioSelection
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The networking singleton's lobby. CloseScreen removes handlers from whatever this
		/// returns, so it must be the same object that OpenScreen subscribed to.
		/// </summary>
		protected Lobby Lobby
		{
			get
			{
				return CommonNetworking.Instance.Lobby;
			}
		}

		/// <summary>
		/// Minimum number of seated player ids needed before Start is enabled; subclasses may
		/// override it.
		/// </summary>
		protected virtual int MinPlayers
		{
			get
			{
				return 3;
			}
		}

		/// <summary>
		/// Lobby handling is put off into the callback passed to the base open. The subscriptions
		/// and the expansion check run once base.OpenScreen returns. Every handler added here is
		/// removed in CloseScreen, so the two lists must be changed together.
		/// </summary>
		protected override void OpenScreen(Action onDone = null)
		{
			WaitForMultiplayerGameController.Instance.CancelMatchmaking();

			base.OpenScreen(() =>
				{
					if (onDone != null)
					{
						onDone();
					}

					// Cleared on every open, so a lobby that is only rejoined never counts as
					// created and never overwrites the saved options.
					this.createdLobby = false;

					// Three cases. With no lobby, one is created and the saved options are loaded.
					// In a lobby whose GameInfo has no scenario or expansion, the state is fetched
					// from the server. Otherwise the local GameInfo is drawn directly.
					if (!this.Lobby.IsInLobby)
					{
						this.Lobby.CreateLobby(
							this.Expansion,
							this.LoadGameInfo,
							success =>
							{
								// If creation fails, createdLobby stays false and
								// UpdateUiOrBackToLastState leaves this state.
								this.createdLobby = success;
								this.UpdateUiOrBackToLastState(success);
							});
					}
					else if (this.GameInfo == null || this.GameInfo.SelectedScenarios.Count == 0 || this.GameInfo.SelectedExpansions.Count == 0)
					{
						this.Lobby.UpdateLobbyFromServer(inLobby =>
							{
								this.UpdateUiOrBackToLastState(inLobby);
							});
					}
					else
					{
						this.UpdateUI();
						this.UpdateFriendsAndGuildsThenUI();
					}

					// The tutorial is started in every branch, without waiting for the lobby
					// callbacks.
					this.StartTutorial(TriggeredTutorialStage.Custommatch);
				});

			this.ResetUI();

			// The screen always opens on the invited-players panel, not the picker.
			this.isSelectingPlayer = false;
			this.Lobby.GameInfoUpdated += this.OnGameInfoUpdate;
			this.Lobby.PlayersUpdated += this.OnPlayersUpdate;
			this.Lobby.GameStarted += this.OnLobbyGameStarted;
			this.Lobby.GotKicked += this.OnLobbyGotKicked;
			CommonNetworking.Instance.GameSparksSender.ErrorEvent += this.OnError;
			CommonNetworking.Instance.GameSparksListener.ChallengeClosedEvent += this.OnChallengeClosed;
			CommonNetworking.Instance.LocalPlayer.Friends.OnUpdatedFriendsDetails += this.SetFriendsAndGuildsThenUI;
			this.screen.AiPlayerClickEvent += this.OnAiPlayerSelection;
			this.screen.HumanPlayerClickEvent += this.OnHumanPlayerSelection;
			this.screen.CustomMatchValueChanged += this.SetGameInfoValuesFromScreen;
			this.screen.AddNewPlayerClickEvent += this.AddNewPlayerButtonClicked;
			this.screen.RemovePlayerClickEvent += this.RemovePlayerFromList;
			this.screen.PlayerSelectionCancelledEvent += this.ShowInvitedPlayers;
			this.screen.PlayerSelectedEvent += this.OnPlayerSelected;
			this.screen.SortOrderChanged += this.OnSortOrderChanged;
			this.screen.IsReadyClickEvent += this.HandleIsReadyButtonClickEvent;

			PlayerDetails localPlayer = CommonNetworking.Instance.LocalPlayer.Details;
			// Game options are blocked when the local player does not own this state's expansion.
			bool hasExpansion = localPlayer.HasExpansions(this.Expansion);
			this.screen.SetGameOptionsBlocked(!hasExpansion, "meta_tutorial_gameoptions_disabled");
		}

		/// <summary>
		/// Puts the screen back to a neutral state: Start disabled with an empty tooltip, an empty
		/// players panel, the ready toggle reset, the main panel usable and the back button
		/// enabled. Used on both open and close.
		/// </summary>
		private void ResetUI()
		{
			this.screen.SetStartButtonInteractable(false);
			this.screen.SetTooltipForStartButton(Color.white, string.Empty, string.Empty);
			this.screen.ClearPlayersPanel();
			this.screen.ResetReadyToggle();
			this.screen.SetMainPanelInteractable(true);

			BackButtonHandler.IsBackButtonEnabled = true;
		}

		/// <summary>
		/// Shared completion for lobby calls. In a lobby, it redraws and refreshes friends.
		/// Otherwise it goes back, and BackToLastState also leaves the lobby.
		/// </summary>
		private void UpdateUiOrBackToLastState(bool inLobby)
		{
			if (inLobby)
			{
				this.UpdateUI();
				this.UpdateFriendsAndGuildsThenUI();
			}
			else
			{
				this.BackToLastState();
			}
		}

		/// <summary>
		/// Options are saved only for a lobby this state created. Every handler added in OpenScreen
		/// is then removed, because one left attached would keep calling into this state after it
		/// closes.
		/// </summary>
		protected override void CloseScreen(Action onDone = null)
		{
			if (this.createdLobby)
			{
				SaveGameInfo();
			}

			this.ResetUI();

			this.Lobby.GameInfoUpdated -= this.OnGameInfoUpdate;
			this.Lobby.PlayersUpdated -= this.OnPlayersUpdate;
			this.Lobby.GameStarted -= this.OnLobbyGameStarted;
			this.Lobby.GotKicked -= this.OnLobbyGotKicked;

			this.screen.AiPlayerClickEvent -= this.OnAiPlayerSelection;
			this.screen.HumanPlayerClickEvent -= this.OnHumanPlayerSelection;
			this.screen.CustomMatchValueChanged -= this.SetGameInfoValuesFromScreen;
			this.screen.AddNewPlayerClickEvent -= this.AddNewPlayerButtonClicked;
			this.screen.RemovePlayerClickEvent -= this.RemovePlayerFromList;
			this.screen.PlayerSelectionCancelledEvent -= this.ShowInvitedPlayers;
			this.screen.PlayerSelectedEvent -= this.OnPlayerSelected;
			this.screen.SortOrderChanged -= this.OnSortOrderChanged;
			this.screen.IsReadyClickEvent -= this.HandleIsReadyButtonClickEvent;

			CommonNetworking.Instance.GameSparksSender.ErrorEvent -= this.OnError;
			CommonNetworking.Instance.GameSparksListener.ChallengeClosedEvent -= this.OnChallengeClosed;
			CommonNetworking.Instance.LocalPlayer.Friends.OnUpdatedFriendsDetails -= this.SetFriendsAndGuildsThenUI;

			BackButtonHandler.IsBackButtonEnabled = true;
			base.CloseScreen(onDone);
		}

		private void UpdateFriendsAndGuildsThenUI()
		{
			// The guild callback rebuilds the candidate list. The friends refresh reports back
			// through OnUpdatedFriendsDetails, which OpenScreen also wired to
			// SetFriendsAndGuildsThenUI, so one refresh can rebuild the list twice.
			CommonNetworking.Instance.LocalPlayer.Guilds.UpdateGuildDetails(guild => this.SetFriendsAndGuildsThenUI());

			CommonNetworking.Instance.LocalPlayer.Friends.UpdateFriendsDetails();
		}

		private void SetFriendsAndGuildsThenUI()
		{
			// Replaces the candidates with the human players in GameInfo for the selected
			// expansions, keeping only those who are online.
			this.playersList = CommonNetworking.Instance.MatchConnecting.GameInfo.GetAllHumanPlayerDetailsForSelectedExpansions();
			this.playersList.RemoveAll(p => !p.IsOnline);
			UpdateUI();
		}

		/// <summary>
		/// Copies every option control into the shared GameInfo and sends it to the lobby.
		/// </summary>
		private void SetGameInfoValuesFromScreen()
		{
			bool usePseudoRandomRolls = this.screen.GetDiceModeCheckbox();
			CommonNetworking.Instance.MatchConnecting.GameInfo.DiceMode = usePseudoRandomRolls;

			bool friendlyRobber = this.screen.GetFriendlyRobberCheckbox();
			CommonNetworking.Instance.MatchConnecting.GameInfo.FriendlyRobber = friendlyRobber;

			bool useRandomMap = this.screen.GetRandomMapCheckbox();
			CommonNetworking.Instance.MatchConnecting.GameInfo.SetShuffleMapPossibilities(new bool[] { useRandomMap });

			int turnTime = this.screen.GetTurnTime();
			// A turn time of 0 turns the timer off. For example, 0 gives UseTurnTimer false and
			// TurnTime 0, while 60 gives true and 60.
			CommonNetworking.Instance.MatchConnecting.GameInfo.UseTurnTimer = turnTime != 0;
			CommonNetworking.Instance.MatchConnecting.GameInfo.TurnTime = turnTime;

			CommonNetworking.Instance.MatchConnecting.GameInfo.VictoryPoints = this.screen.GetVictoryPoints();
			this.Lobby.UpdateGameInfo();
		}

		/// <summary>
		/// Passed to CreateLobby to fill GameInfo from values saved under the CustomMatch key for
		/// this expansion. Each loader applies its value only if one can be loaded.
		/// </summary>
		private void LoadGameInfo()
		{
			const string MultiplayerMatch = "CustomMatch";
			var saveValues = new MatchSaveValues(MultiplayerMatch, this.Expansion, string.Empty);
			saveValues.LoadDiceModeIfPossible(this.GameInfo);
			saveValues.LoadUseShuffleMapIfPossible(this.GameInfo);
			saveValues.LoadFriendlyRobberIfPossible(this.GameInfo);
			saveValues.LoadUseTurnTimerIfPossible(this.GameInfo);
			saveValues.LoadTurnTimerIfPossible(this.GameInfo);
			saveValues.LoadVictoryPointsIfPossible(this.GameInfo);
			saveValues.LoadSelectedScenariosIfPossible(this.GameInfo);
			// For the CyrevioBaseGame state, when the local player does not own that expansion,
			// ApplyArrivalAtCyrevioOptions is applied on top of the loaded values.
			if (this.Expansion == ExpansionsEnum.CyrevioBaseGame
				&& !CommonNetworking.Instance.LocalPlayer.Details.HasExpansion(ExpansionsEnum.CyrevioBaseGame))
			{
				this.GameInfo.ApplyArrivalAtCyrevioOptions();
			}
		}

		/// <summary>
		/// Writes the same seven options that LoadGameInfo reads, under the same key, so the next
		/// lobby this state creates starts with them.
		/// </summary>
		private void SaveGameInfo()
		{
			if (this.createdLobby)
			{
				const string MultiplayerMatch = "CustomMatch";
				var saveValues = new MatchSaveValues(MultiplayerMatch, this.Expansion, string.Empty);
				saveValues.SaveDiceMode(this.GameInfo);
				saveValues.SaveUseShuffleMap(this.GameInfo);
				saveValues.SaveFriendlyRobber(this.GameInfo);
				saveValues.SaveUseTurnTimer(this.GameInfo);
				saveValues.SaveTurnTimer(this.GameInfo);
				saveValues.SaveVictoryPoints(this.GameInfo);
				saveValues.SaveSelectedScenarios(this.GameInfo);
			}
		}

		/// <summary>
		/// Maps the first enumerated expansion in the connecting match's GameInfo to its
		/// custom-match state. Any expansion not listed gives Invalid.
		/// </summary>
		public static GameHubMenuStates GetCustomMatchStateFromGameInfo()
		{
			IEnumerator<ExpansionsEnum> expansionEnumerator = CommonNetworking.Instance.MatchConnecting.GameInfo.SelectedExpansions.GetEnumerator();
			expansionEnumerator.MoveNext();
			if (expansionEnumerator.Current == ExpansionsEnum.CyrevioBaseGame)
			{
				return GameHubMenuStates.CyrevioCustomMatch;
			}
			if (expansionEnumerator.Current == ExpansionsEnum.CyrevioCitiesAndKnights)
			{
				return GameHubMenuStates.CakCustomMatch;
			}
			if (expansionEnumerator.Current == ExpansionsEnum.CyrevioSeafarer)
			{
				return GameHubMenuStates.SeafarerCustomMatch;
			}
			if (expansionEnumerator.Current == ExpansionsEnum.RivalsBaseGame)
			{
				return GameHubMenuStates.RivalsCustomMatch;
			}
			return GameHubMenuStates.Invalid;
		}

		public override void Dispose()
		{
		}

		private void OnGameInfoUpdate()
		{
			this.UpdateUI();
		}

		private void OnPlayersUpdate()
		{
			this.UpdateUI();
		}

		private void OnLobbyGameStarted()
		{
			// The owner starts waiting in HandleStartGameButtonClickEvent. Every other player
			// starts waiting here when the lobby reports that the game has started.
			if (!this.Lobby.IsLocalPlayerOwner)
			{
				this.WaitForStartGame();
			}
		}

		private void OnLobbyGotKicked()
		{
			this.BackToLastState();
		}

		private void HandleIsReadyButtonClickEvent(bool ready)
		{
			// The toggle stays locked until the lobby calls OnIsReadyDone, so a second ready
			// request cannot be sent before the first completes.
			this.screen.SetReadyToggleInteractable(false);
			this.Lobby.SetPlayerIsReady(ready, this.OnIsReadyDone);
		}

		private void OnIsReadyDone()
		{
			this.screen.SetReadyToggleInteractable(true);
		}

		protected override void BackToLastState()
		{
			base.BackToLastState();
			// In both exits, the lobby is left after the base state change.
			this.Lobby.LeaveLobby();
		}

		protected override void BackToMainState()
		{
			base.BackToMainState();
			this.Lobby.LeaveLobby();
		}

		private void OnSortOrderChanged(List<string> sortedPlayerIds)
		{
			// The order shown on screen becomes the seating list in GameInfo and is sent to the
			// lobby.
			this.GameInfo.SortedPlayerIds = sortedPlayerIds;
			this.Lobby.UpdateGameInfo();
		}

		private void OnHumanPlayerSelection()
		{
			this.isAiSelectionActive = false;
			this.UpdateUI();
			this.UpdateFriendsAndGuildsThenUI();
		}

		private void OnAiPlayerSelection()
		{
			this.isAiSelectionActive = true;
			this.UpdateUI();
		}

		private void AddNewPlayerButtonClicked()
		{
			this.isSelectingPlayer = true;
			// The picker opens on whichever tab the screen's AI toggle shows, and the human
			// candidates are refreshed as well.
			this.isAiSelectionActive = this.screen.IsAiSelectionToggled;
			this.UpdateUI();
			this.UpdateFriendsAndGuildsThenUI();
		}

		protected virtual void RemovePlayerFromList(PlayerDetails p, List<PlayerDetails> players)
		{
			// Only the owner can kick. The callback returns to the invited panel whether or not
			// the kick succeeded.
			if (this.Lobby.IsLocalPlayerOwner)
			{
				this.Lobby.KickPlayer(p, players, success => this.ShowInvitedPlayers());
			}
		}

		private void ShowInvitedPlayers()
		{
			this.isSelectingPlayer = false;
			this.UpdateUI();
		}

		protected virtual void OnPlayerSelected(PlayerDetails p, List<PlayerDetails> players)
		{
			// If the first scenario is one of the CakSf scenarios and HasExpansions is false for
			// CitiesAndKnights and Seafarer, an error overlay is queued and no invite is sent. In
			// every case the screen returns to the invited panel.
			if (IsSfOrCakSelected() && !p.HasExpansions(ExpansionsEnum.CyrevioCitiesAndKnights, ExpansionsEnum.CyrevioSeafarer))
			{
				this.ShowInvitedPlayers();
				OverlayType overlayType = OverlayType.MAINMENU;
				var message = new LString("error_player_missing_cak_sf").Params(new object[] { p.Name });
				string header = (string)new LString("error_header");
				Action errorOpenConfirmAction = () =>
					{
						OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
					};
				OverlaySetup errorReconnectOverlaySetup = OverlaySetup.CreateSimpleWithConfirmCancel(overlayType, message, header, errorOpenConfirmAction, null);
				errorReconnectOverlaySetup.ButtonNaming = ButtonNaming.OK_CANCEL;
				OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, errorReconnectOverlaySetup, false);
				return;
			}

			this.ShowInvitedPlayers();
			// The invite result is not acted on; the lobby's PlayersUpdated event redraws the
			// panel.
			this.Lobby.InvitePlayer(
				p,
				players,
				invited =>
			{
			});
		}

		private bool IsSfOrCakSelected()
		{
			// Only the first selected scenario is checked, by name, against
			// ScenarioSetupCollection.CakSfScenarios.
			IEnumerator<string> scenarioIterator = this.GameInfo.SelectedScenarios.GetEnumerator();
			scenarioIterator.MoveNext();
			string scenarioName = scenarioIterator.Current;

			ScenarioSetup foundCakSfScenario = Array.Find(ScenarioSetupCollection.Instance.CakSfScenarios, s => s.ScenarioName == scenarioName);
			return foundCakSfScenario != null;
		}

		/// <summary>
		/// Builds the picker candidates: either AI templates not yet seated or the online human
		/// list, minus every id already seated, then filtered by the search text. For example, with
		/// humans A, B and C and A seated, B and C are shown.
		/// </summary>
		private void UpdatePlayerListUI()
		{
			List<PlayerDetails> players = new List<PlayerDetails>();
			if (this.isAiSelectionActive)
			{
				List<PlayerDetails> pl = this.GameInfo.GetSortedPlayerDetails();
				List<PlayerDetails> aiChars = this.GetAiChars(pl);
				players.AddRange(aiChars);
			}
			else
			{
				players.AddRange(this.playersList);
			}

			// Remove all invited players from the players list
			foreach (string invited in this.GameInfo.SortedPlayerIds)
			{
				players.RemoveAll(p => p.Id == invited);
			}

			if (!string.IsNullOrEmpty(this.playerSearch))
			{
				// Lowered once here, and each name is lowered too, so the match ignores case.
				this.playerSearch = this.playerSearch.ToLower();
				players.RemoveAll(p => !p.Name.ToLower().Contains(this.playerSearch));
			}

			PlayerSelectionSlotType slotType = this.isAiSelectionActive ? PlayerSelectionSlotType.AI : PlayerSelectionSlotType.HUMAN;

			this.screen.ShowPlayersSelection(players, slotType);
		}

		/// <summary>
		/// Returns a copy of the AI templates without any template whose name matches a seated
		/// player, so each AI character can be added once. Matching is by name, not id.
		/// </summary>
		protected virtual List<PlayerDetails> GetAiChars(List<PlayerDetails> invitedPlayers)
		{
			var pl = new List<PlayerDetails>(PlayerCollection.Instance.AIplayerTemplates);
			pl.RemoveAll(p =>
			{
				foreach (PlayerDetails player in invitedPlayers)
				{
					if (player.Name == p.Name)
					{
						return true;
					}
				}
				return false;
			});
			return pl;
		}

		protected override HashSet<string> GetAvailableScenarios()
		{
			// The scenarios offered depend on every player in the lobby, not only the local one.
			return this.GameInfo.GetAvailableScenariosForExpansionSelection(this.Lobby.AllPlayers);
		}

		protected override List<ExpansionsEnum> GetExclusiveExpansions()
		{
			return new List<ExpansionsEnum>()
			{
				ExpansionsEnum.CyrevioBaseGame,
				ExpansionsEnum.CyrevioSeafarer,
				ExpansionsEnum.CyrevioCitiesAndKnights
			};
		}

		/// <summary>
		/// After the base applies the scenarios, victory points are reset to the first scenario's
		/// default.
		/// </summary>
		protected override void HandleScenariosSelectedEvent(List<string> scenarios)
		{
			base.HandleScenariosSelectedEvent(scenarios);
			this.SetVictoryPointsFromGameInfo();

			// For a CakSf scenario, every lobby player who fails the expansion check is kicked,
			// each with a seating list that leaves them out. The UI and lobby update below run
			// without waiting for the kicks.
			if (IsSfOrCakSelected())
			{
				List<PlayerDetails> kickPlayers = this.Lobby.AllPlayers.FindAll(p => !p.HasExpansions(ExpansionsEnum.CyrevioCitiesAndKnights, ExpansionsEnum.CyrevioSeafarer));
				foreach (PlayerDetails p in kickPlayers)
				{
					List<PlayerDetails> players = new List<PlayerDetails>(this.GameInfo.GetSortedPlayerDetails());
					players.RemoveAll(typi => typi.Id == p.Id);
					this.Lobby.KickPlayer(
						p,
						players,
						success =>
						{
							if (success)
							{
								this.UpdateUI();
							}
						});
				}
			}

			this.UpdateUI();
			this.Lobby.UpdateGameInfo();
		}

		protected override void HandleExpansionsSelectedEvent(List<ExpansionsEnum> expansions)
		{
			base.HandleExpansionsSelectedEvent(expansions);
			// Changing expansions also resets victory points to the default of the first selected
			// scenario.
			this.SetVictoryPointsFromGameInfo();
			this.UpdateUI();
			this.Lobby.UpdateGameInfo();
		}

		protected override void HandleScenarioButtonClickEvent()
		{
			// Opening scenario or expansion selection closes the player picker.
			this.isSelectingPlayer = false;
			base.HandleScenarioButtonClickEvent();
			this.UpdateUI();
		}

		protected override void HandleExpansionButtonClickEvent()
		{
			this.isSelectingPlayer = false;
			base.HandleExpansionButtonClickEvent();
			this.UpdateUI();
		}

		protected override void OnConnectionChanged(bool connected)
		{
			base.OnConnectionChanged(connected);
			// Losing the connection leaves both this state and the lobby.
			if (!connected)
			{
				this.BackToLastState();
			}
		}

		/// <summary>
		/// Redraws from GameInfo and the lobby: the picker or the invited panel, the player limits,
		/// the owner and ready controls, and last the Start button with its tooltip.
		/// </summary>
		protected virtual void UpdateUI()
		{
			this.screen.SetupFromGameInfo(this.GameInfo);

			if (this.isSelectingPlayer)
			{
				this.UpdatePlayerListUI();
			}
			else
			{
				string ownerId = this.Lobby.OwnerId;
				List<PlayerDetails> playersInvited = this.Lobby.PlayersInvited;
				List<string> playerIdsReady = this.Lobby.PlayerIdsReady;
				List<PlayerDetails> playersInLobby = this.Lobby.PlayersInLobby;
				this.screen.ShowPlayersInvited(this.GameInfo, playersInLobby, ownerId, playersInvited, playerIdsReady);
			}

			this.screen.MaxPlayers = this.GetMaxPlayers();
			this.screen.MinPlayers = 3;

			bool isOwner = this.Lobby.IsLocalPlayerOwner;
			bool allPlayersReady = this.Lobby.AreAllPlayersReady();
			bool isReady = this.Lobby.IsLocalPlayerReady;
			this.screen.SetIsLobbyOwner(isOwner, allPlayersReady, isReady);

			this.SetStartButtonInteractable();
		}

		/// <summary>
		/// Upper seat limit shown by the screen; subclasses may override it.
		/// </summary>
		protected virtual int GetMaxPlayers()
		{
			return 4;
		}

		/// <summary>
		/// Locks the screen and the back button, then registers for setup completion before asking
		/// the lobby to start. On failure the handler is removed and the controls are restored. On
		/// success, OnSetupFinished moves on.
		/// </summary>
		protected override void HandleStartGameButtonClickEvent()
		{
			BackButtonHandler.IsBackButtonEnabled = false;
			this.screen.SetStartButtonInteractable(false);
			this.screen.SetMainPanelInteractable(false);

			this.WaitForStartGame();
			this.Lobby.StartGame(
			success =>
			{
				if (!success)
				{
					CommonNetworking.Instance.MatchConnecting.GameSetupFinishedEvent -= this.OnSetupFinished;
					this.screen.SetMainPanelInteractable(true);
					BackButtonHandler.IsBackButtonEnabled = true;
					this.SetStartButtonInteractable();
				}
			});
		}

		/// <summary>
		/// Start is enabled only when at least MinPlayers ids are seated, there is more than one
		/// human, and every player is ready. For example, with MinPlayers 3, two humans and one AI
		/// all ready enables it, but one human with two AIs does not.
		/// </summary>
		private void SetStartButtonInteractable()
		{
			var humanPlayers = this.GameInfo.GetSortedPlayerDetails().FindAll(p => !p.IsAiPlayer());
			bool atLeastTwoHumanPlayers = humanPlayers.Count > 1;
			bool enoughPlayers = this.GameInfo.SortedPlayerIds.Count >= this.MinPlayers;
			bool allPlayersReady = this.Lobby.AreAllPlayersReady();
			bool startButtonInteractable = enoughPlayers && atLeastTwoHumanPlayers && allPlayersReady;

			this.screen.SetStartButtonInteractable(startButtonInteractable);

			Color tooltipColor = MainMenu.Instance.Colors.CurrentColor;
			string tooltipMessage = string.Empty;
			string headerMessage = string.Empty;

			if (this.GameInfo != null)
			{
				if (!enoughPlayers)
				{
					tooltipMessage += new LString("match_not_enough_players").Params(new object[] { this.screen.MinPlayers }) + "\n";
				}

				// The not-ready message is only added once the human-count condition is met.
				if (!atLeastTwoHumanPlayers)
				{
					tooltipMessage += (string)new LString("match_at_least_1_human_player") + "\n";
				}
				else if (!allPlayersReady)
				{
					tooltipMessage += (string)new LString("match_not_all_players_ready") + "\n";
				}

				if (!string.IsNullOrEmpty(tooltipMessage))
				{
					headerMessage = (string)new LString("match_cannot_start_header");
				}
			}

			this.screen.SetTooltipForStartButton(tooltipColor, tooltipMessage, headerMessage);
		}

		/// <summary>
		/// Removing the handler before adding it keeps a single subscription when the owner path
		/// and GameStarted both call this.
		/// </summary>
		private void WaitForStartGame()
		{
			CommonNetworking.Instance.MatchConnecting.GameSetupFinishedEvent -= this.OnSetupFinished;
			CommonNetworking.Instance.MatchConnecting.GameSetupFinishedEvent += this.OnSetupFinished;
			CommonNetworking.Instance.MatchConnecting.WaitForMatch();
		}

		/// <summary>
		/// Unsubscribes first so setup completion is handled once, sets the loading screen for this
		/// expansion, then switches state.
		/// </summary>
		private void OnSetupFinished()
		{
			CommonNetworking.Instance.MatchConnecting.GameSetupFinishedEvent -= this.OnSetupFinished;
			CyrevioLoadingScreen.Expansion = this.Expansion;
			CyrevioLoadingScreen.Type = CyrevioLoadingScreen.LoadingType.INGAME_MULTIPLAYER;
			this.SetState(this.GetLoadIngameState());
		}

		/// <summary>
		/// Expansions are checked in a fixed order. Anything else, including an empty set, falls
		/// through to RivalsLoadIngame.
		/// </summary>
		private GameHubMenuStates GetLoadIngameState()
		{
			if (this.GameInfo.SelectedExpansions.Contains(ExpansionsEnum.CyrevioBaseGame))
			{
				return GameHubMenuStates.CyrevioLoadIngame;
			}

			if (this.GameInfo.SelectedExpansions.Contains(ExpansionsEnum.CyrevioCitiesAndKnights))
			{
				return GameHubMenuStates.CakLoadIngame;
			}

			if (this.GameInfo.SelectedExpansions.Contains(ExpansionsEnum.CyrevioSeafarer))
			{
				return GameHubMenuStates.SeafarerLoadIngame;
			}

			return GameHubMenuStates.RivalsLoadIngame;
		}

		private void OnVictoryPointsSliderChanged(int victoryPoints)
		{
			this.GameInfo.VictoryPoints = victoryPoints;
			this.Lobby.UpdateGameInfo();
		}

		private void SetVictoryPointsFromGameInfo()
		{
			this.GameInfo.VictoryPoints = this.GetDefaultVictoryPointsFromScenario();
		}

		/// <summary>
		/// Default victory points of the first selected scenario, looked up by name.
		/// </summary>
		protected int GetDefaultVictoryPointsFromScenario()
		{
			IEnumerator<string> scenarioNameEnumerator = this.GameInfo.SelectedScenarios.GetEnumerator();
			scenarioNameEnumerator.MoveNext();
			string scenarioName = scenarioNameEnumerator.Current;

			ScenarioSetup scenario = ScenarioSetupCollection.Instance.GetScenarioByName(scenarioName);
			return scenario.DefaultVictoryPoints;
		}

		/// <summary>
		/// Reports the failed start in lobby chat and restores the controls with Start disabled. It
		/// then re-reads the lobby from the server and leaves this state if the player is no longer
		/// in it.
		/// </summary>
		private void OnChallengeClosed()
		{
			ChatController.Instance.AddLobbyChatSystemMessage((string)new LString("error_lobby_couldnt_start_game"));
			this.screen.SetMainPanelInteractable(true);
			BackButtonHandler.IsBackButtonEnabled = true;
			this.screen.SetStartButtonInteractable(false);
			this.Lobby.UpdateLobbyFromServer(inLobby => this.UpdateUiOrBackToLastState(inLobby));
		}

		private void OnError(Error error)
		{
			// Only ChallengeClosed errors are handled here, and they get the same handling as the
			// listener's closed event.
			if (error.Code == ErrorCode.ChallengeClosed)
			{
				this.OnChallengeClosed();
			}
		}
	}
}
