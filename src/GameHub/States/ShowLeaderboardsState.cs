/*
 * Shows a player leaderboard per expansion in two modes: a paged list fetched 20 entries at a time
 * by offset, or a search by player name. Every request ends in OnLeaderboardLoaded, and isLoading
 * lets only one request run at a time; changes made meanwhile are queued (expansion) or detected
 * afterwards (search text). SelectedExpansion and LastState are static, so they outlive this
 * instance, and the constructor hooks the player screen's Elo ranks button to enter this state.
 * Opening a player profile keeps the current list so it is still there on return.
 */
namespace GameHub.States {
	using Common;
	using Common.Net;
	using GameHub.Screens;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityGameBase.Core.XUI;
	using Common.Unity.Utilities;


	public class ShowLeaderboardsState : BaseGameHubState<ShowLeaderboardsScreen> {

		private const int ENTRY_COUNT_PER_CALL = 20;

		public static GameHubMenuStates LastState = GameHubMenuStates.PlayerMain;

		public static string LastStateName { get; set; }

		public static ExpansionsEnum SelectedExpansion { get; set; }

		private int topOffset = 0;
		private int bottomOffset = 0;
		/// <summary>
		/// -1 means the end of the list has not been found; otherwise it holds the offset whose
		/// page came back empty, and no further downward pages are requested.
		/// </summary>
		private int maxOffset = -1;
		private bool isLoading = false;
		private bool isScrollingToBottom = true;
		/// <summary>
		/// An expansion chosen while a request is running is stored here and loaded once that
		/// request completes.
		/// </summary>
		private ExpansionsEnum nextExpansionToLoad = ExpansionsEnum.None;
		private bool isShowingPlayerOrGuildProfile = false;
		/// <summary>
		/// Name used by the running or last search; while non-empty, expansion paging is suppressed
		/// and changes re-run the search instead.
		/// </summary>
		private string currentlyLoadingName;

		public ShowLeaderboardsState(string name)
			: base(name, "ShowLeaderboards") {
			var playerScreen = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
			playerScreen.EloRanksClickEvent += HandleEloRanksClickEvent;
		}

		protected override GameHubMenuStates LastMainState => LastState;

		public override void Update() {}

		protected override void OpenScreen(System.Action onDone = null) {
			screen.Show(() => {
				onDone?.Invoke();
			});

			// Taking the name from the input field keeps a search that was active before leaving
			// for a profile.
			currentlyLoadingName = screen.SearchPlayerInput.text;

			if (SelectedExpansion == ExpansionsEnum.None) {
				SelectedExpansion = ExpansionsEnum.CyrevioBaseGame;
			}
			screen.SetExpansionFilter(SelectedExpansion);

			screen.LeaderboardsPanel.LeaderboardEntryClick += OnEntryClicked;
			screen.LeaderboardsPanel.LeaderboardProfileClick += OnShowGuildOrProfile;
			screen.LeaderboardsPanel.HasScrolledBeyondScrollRect += HasScrolledBeyondList;
			screen.ExpansionSelected += OnExpansionSelected;

			// When returning from a profile the existing list is kept; otherwise everything is
			// reset and the first page is loaded.
			if (!isShowingPlayerOrGuildProfile) {
				screen.LeaderboardsPanel.Clear();
				screen.ResetToggles();
				OnExpansionSelected(SelectedExpansion);
			}

			// Toggle listeners are attached after ResetToggles, so any change events it raises do
			// not reach these handlers.
			screen.GuildToggle.onValueChanged.AddListener(OnGuildToggleChanged);
			screen.FriendsOnlyToggle.onValueChanged.AddListener(OnFriendsOnlyToggleChanged);

			// On mobile the search runs once editing ends; elsewhere it runs on every keystroke.
			if (Application.isMobilePlatform) {
				screen.SearchPlayerInput.onEndEdit.AddListener(OnSearchPlayerChanged);
			} else {
				screen.SearchPlayerInput.onValueChanged.AddListener(OnSearchPlayerChanged);
			}
		}

		protected override void CloseScreen(System.Action onDone = null) {
			screen.LeaderboardsPanel.HasScrolledBeyondScrollRect -= HasScrolledBeyondList;
			screen.LeaderboardsPanel.LeaderboardEntryClick -= OnEntryClicked;
			screen.LeaderboardsPanel.LeaderboardProfileClick -= OnShowGuildOrProfile;

			screen.GuildToggle.onValueChanged.RemoveListener(OnGuildToggleChanged);
			screen.FriendsOnlyToggle.onValueChanged.RemoveListener(OnFriendsOnlyToggleChanged);

			if (Application.isMobilePlatform) {
				screen.SearchPlayerInput.onEndEdit.RemoveListener(OnSearchPlayerChanged);
			} else {
				screen.SearchPlayerInput.onValueChanged.RemoveListener(OnSearchPlayerChanged);
			}

			screen.ExpansionSelected -= OnExpansionSelected;

			if(!isShowingPlayerOrGuildProfile) {
				screen.LeaderboardsPanel.Clear();
			}
			
			screen.Hide(onDone);
		}

		public override void Dispose() {}

		protected override void BackToLastState() {
			// Clearing the flag makes the next open reload from scratch instead of keeping the
			// list.
			isShowingPlayerOrGuildProfile = false;
			base.BackToLastState();
		}

		private void LoadExpansionsLeaderboards() {
			if (isLoading || !string.IsNullOrEmpty(currentlyLoadingName))  {
				return;
			}

			isLoading = true;
			screen.LeaderboardsPanel.ShowLoader(true);

			var friendsOnly = screen.FriendsOnlyToggle.isOn;
			// Down-scrolling uses bottomOffset, else topOffset; after two downward scrolls
			// bottomOffset is 40, so 20 entries from offset 40 are requested.
			CommonNetworking.Instance.GameSparksSender.SendGetPlayerLeaderboardForExpansion(SelectedExpansion, ENTRY_COUNT_PER_CALL, isScrollingToBottom ? bottomOffset : topOffset, friendsOnly, OnLeaderboardLoaded);
		}

		private void HandleEloRanksClickEvent() {
			if (CommonNetworking.Instance.Connection.IsConnected) {
				LastState = GameHubMenuStates.PlayerMain;
				SetState(GameHubMenuStates.ShowLeaderboards);
			}
		}

		private void OnSearchPlayerChanged(string playername) {
			// Input typed during a load is not lost: OnLeaderboardLoaded compares the field with
			// currentlyLoadingName and re-runs the search with the newer text.
			if (isLoading) {
				return;
			}

			currentlyLoadingName = playername;

			if (!string.IsNullOrEmpty(playername)) {
				screen.LeaderboardsPanel.Clear();
				screen.LeaderboardsPanel.ShowLoader(true);
				isLoading = true;
				CommonNetworking.Instance.GameSparksSender.SendGetPlayerLeaderboardForExpansionAndPlayerName(playername, SelectedExpansion, OnLeaderboardLoaded);
			} else {
				OnExpansionSelected(SelectedExpansion);
			}
		}

		private void OnExpansionSelected(ExpansionsEnum exp) {
			if (MainMenu.Instance != null) {
				MainMenu.Instance.Colors.SetColor(exp);
			}

			SelectedExpansion = exp;
			// With a search active, switching expansion repeats the search for the new expansion
			// rather than paging it.
			if (!string.IsNullOrEmpty(currentlyLoadingName)) {
				OnSearchPlayerChanged(currentlyLoadingName);
				return;
			}

			screen.LeaderboardsPanel.Clear();
			topOffset = 0;
			bottomOffset = 0;
			maxOffset = -1;
			if (isLoading) {
				nextExpansionToLoad = exp;
			} else {
				LoadExpansionsLeaderboards();
			}
		}

		private void OnLeaderboardLoaded(List<LeaderboardEntry> data, ErrorCode error) {
			// Cleared first so the re-issued search or queued expansion below is not blocked.
			isLoading = false;
			if (currentlyLoadingName != screen.SearchPlayerInput.text) {
				OnSearchPlayerChanged(screen.SearchPlayerInput.text);
				return;
			}

			var searchedName = screen.SearchPlayerInput.text;
			screen.LeaderboardsPanel.SetupFilter(BaseLeaderboardEntry.LeaderBoardType.Player, searchedName);
			screen.LeaderboardsPanel.UpdateListOfSlots(data, true, isScrollingToBottom, false);

			var copyOfData = new List<LeaderboardEntry>(data);
			// A successful empty page marks the end, e.g. bottomOffset 60 sets maxOffset 60; a
			// failed empty page undoes the offset step, so the next scroll retries the same page.
			if (copyOfData.Count == 0) {
				if (error == ErrorCode.Success) {
					maxOffset = bottomOffset;
				} else {
					maxOffset = -1;
					bottomOffset -= ENTRY_COUNT_PER_CALL; //Revert
				}
			}

			if (nextExpansionToLoad != ExpansionsEnum.None) {
				SelectedExpansion = nextExpansionToLoad;
				nextExpansionToLoad = ExpansionsEnum.None;
				LoadExpansionsLeaderboards();
			}
		}

		private void OnGuildToggleChanged(bool toggled) {
			if (!isLoading) {
				OnExpansionSelected(SelectedExpansion);
			}
		}

		private void OnFriendsOnlyToggleChanged(bool toggled) {
			if (!isLoading) {
				OnExpansionSelected(SelectedExpansion);
			}
		}

		private void HasScrolledBeyondList(bool bottom) {
			if (isLoading) {
				return;
			}

			isScrollingToBottom = bottom;

			if (bottom) {
				// Downward loads stop once maxOffset is set.
				if (maxOffset < 0) {
					bottomOffset += ENTRY_COUNT_PER_CALL;
					LoadExpansionsLeaderboards();
				}
			} else {
				topOffset -= ENTRY_COUNT_PER_CALL;
				// Scrolling up from offset 0 gives -20, which is clamped back to 0 without a
				// request; from 40 it loads from 20.
				if (topOffset < 0) {
					topOffset = 0;
				} else {
					LoadExpansionsLeaderboards();
				}
			}
		}

		private void OnEntryClicked(BaseLeaderboardEntry entry, bool toggled) {
			var id = entry.DataObject.Id;
			if (toggled) {
				CommonNetworking.Instance.GameSparksSender.SendGetAccountDetailsForId(id, null, (details) => {
					MainMenu.Instance.AvatarDisplay.ShowAvatar(details, null);
				});
			} else {
				MainMenu.Instance.AvatarDisplay.HideAvatar(false, null);
			}
		}

		private void OnShowGuildOrProfile(BaseLeaderboardEntry entry) {
			if (isLoading) {
				return;
			}

			var id = entry.DataObject.Id;
			CommonNetworking.Instance.GameSparksSender.SendGetAccountDetailsForId(id, null, (details) => {
				// The profile opens only when details arrive; the flag keeps this list so it is
				// intact when PlayerStatisticsState returns here.
				if (details != null) {
					isShowingPlayerOrGuildProfile = true;
					PlayerStatisticsState.PlayerDetails = details;
					PlayerStatisticsState.LastState = GameHubMenuStates.ShowLeaderboards;
					SetState(GameHubMenuStates.PlayerStatistics);
				}
			});
		}
	}
}
