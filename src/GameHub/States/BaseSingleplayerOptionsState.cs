/*
 * Runs the singleplayer match-options screen. On open it restores the saved match settings and AI
 * opponents, or picks random AIs if none can be restored, then hooks the screen events and
 * redraws. On close it saves the settings and unhooks the events. Every handler keeps
 * selectedAiChars and the shared GameInfo.SortedPlayerIds in step and then calls UpdateUI, which
 * shows either the AI picker or the invited-player list depending on isSelectingPlayer. Start
 * copies the local player and the AIs, with their seat indices, into PlayerCollection and switches
 * to LoadState.
 */
using Common.GameLogic.Model;
using Common.Net;
using Common.Unity;
using GameHub.Misc;
using GameHub.Screens;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameHub.States
{
    public abstract class BaseSingleplayerOptionsState : BaseGameHubState<CommonSingleplayerOptionsScreen>
    {
        /// <summary>
        /// Case-insensitive name filter for the AI picker; null or empty shows every available AI.
        /// </summary>
        private string playerSearch;

        /// <summary>
        /// AI opponents only, never the local player. It is rebuilt by LoadOrCreateGameInfo on each
        /// open, and Start is enabled only when it holds at least two entries.
        /// </summary>
        private List<PlayerDetails> selectedAiChars;
        /// <summary>
        /// True while the screen lists AIs to pick from instead of the current seating.
        /// </summary>
        private bool isSelectingPlayer;

        protected abstract GameHubMenuStates LoadState { get; }
        protected abstract ExpansionsEnum Expansion { get; }

        protected BaseSingleplayerOptionsState(string name) : base(name, "CommonSingleplayerOptions")
        { }

        /// <summary>
        /// Read from the singleton on every access, so any state using ScenarioSetupComponent sees
        /// and changes the same settings object.
        /// </summary>
        protected Common.GameLogic.GameInformation GameInfo { get { return ScenarioSetupComponent.Instance.GameInfo; } }

        protected override void OpenScreen(Action onDone = null)
        {
            // Reset so that a reopened screen starts on the invited-player list, not a picker left
            // open earlier.
            isSelectingPlayer = false;

            // Must run before SetupFromGameInfo and UpdateUI, because both read SortedPlayerIds
            // and selectedAiChars.
            LoadOrCreateGameInfo();

            // Setup screen
            screen.MaxPlayers = GetMaxPlayers();
            // UpdateUI compares the seat count against this value to decide whether to show the
            // not-enough-players tooltip.
            screen.MinPlayers = 3;
            screen.Show(() =>
            {
                if (onDone != null)
                    onDone();
            });
            
            PlayerDetails p = CommonNetworking.Instance.LocalPlayer.Details;
            // Game options are locked on the screen when the local player does not have this
            // state's expansion.
            bool isLocalPlayerFree = p.HasExpansions(Expansion);
            screen.SetGameOptionsBlocked(!isLocalPlayerFree);

            screen.SetupFromGameInfo(GameInfo);

            // Subscribe to events
            screen.BackEvent += BackToLastState;
            // CloseScreen removes exactly these handlers, so any handler added here must also be
            // removed there, or reopening would run it twice.
            screen.StartButtonClickEvent += HandleStartGameButtonClickEvent;
            screen.AddNewPlayerClickEvent += AddNewPlayerButtonClicked;
            screen.RemovePlayerClickEvent += RemovePlayerFromList;
            screen.PlayerSelectionCancelledEvent += ShowInvitedPlayers;
            screen.PlayerSelectedEvent += OnPlayerSelected;
            screen.SortOrderChanged += OnSortOrderChanged;
            screen.CustomMatchValueChanged += HandleOptionsChangedEvent;

            UpdateUI();
        }

        
        protected override void CloseScreen(Action onDone = null)
        {
            // Runs first, so settings are saved on every close, including Back and Start.
            SaveGameInfo();

            screen.BackEvent -= BackToLastState;
            screen.StartButtonClickEvent -= HandleStartGameButtonClickEvent;
            screen.AddNewPlayerClickEvent -= AddNewPlayerButtonClicked;
            screen.RemovePlayerClickEvent -= RemovePlayerFromList;
            screen.PlayerSelectionCancelledEvent -= ShowInvitedPlayers;
            screen.PlayerSelectedEvent -= OnPlayerSelected;
            screen.SortOrderChanged -= OnSortOrderChanged;
            screen.CustomMatchValueChanged -= HandleOptionsChangedEvent;
            screen.Hide(onDone);
        }

        /// <summary>
        /// Overridable seat limit, and the fallback AI count for random setup (limit minus the
        /// local player).
        /// </summary>
        protected virtual int GetMaxPlayers()
        {
            return 4;
        }

        protected virtual void LoadOrCreateGameInfo()
        {
            // The first selected scenario, or an empty string, goes into MatchSaveValues with the
            // mode name and expansion. Load and save build it the same way, so both use the same
            // stored values.
            string lastUsedScenario = string.Empty;
            if (GameInfo.SelectedScenarios != null && GameInfo.SelectedScenarios.Count > 0)
                lastUsedScenario = GameInfo.SelectedScenarios.First();

            var saveVals = new MatchSaveValues("Singleplayer", Expansion, lastUsedScenario);
            saveVals.LoadDiceModeIfPossible(GameInfo);
            saveVals.LoadUseShuffleMapIfPossible(GameInfo);
            saveVals.LoadFriendlyRobberIfPossible(GameInfo);
            saveVals.LoadUseTurnTimerIfPossible(GameInfo);
            saveVals.LoadTurnTimerIfPossible(GameInfo);

            // Because && short-circuits, saved ids are loaded only when the player is not limited
            // to ArrivalAtCyrevio. The saved list is used only if loading succeeds and leaves at
            // least one id; otherwise a random lineup is built.
            if (!Common.Net.Expansions.HasLocalPlayerOnlyArrivalAtCyrevio() && saveVals.LoadSortedPlayerIds(GameInfo) && GameInfo.GetPlayerCount() >= 1)
            {
                selectedAiChars = new List<PlayerDetails>();
                foreach (var id in GameInfo.SortedPlayerIds)
                {
                    // Ids with no AI details, such as the local player's, return null and are
                    // skipped. They stay in SortedPlayerIds but are kept out of selectedAiChars.
                    PlayerDetails player = PlayerCollection.Instance.GetAiDetailsById(id);
                    if (player != null)
                        selectedAiChars.Add(player);
                }
            }
            else
                CreateRandomAiList();
        }

        void SaveGameInfo()
        {
            string lastUsedScenario = string.Empty;
            if (GameInfo.SelectedScenarios != null && GameInfo.SelectedScenarios.Count > 0)
                lastUsedScenario = GameInfo.SelectedScenarios.First();

            var saveVals = new MatchSaveValues("Singleplayer", Expansion, lastUsedScenario);
            saveVals.SaveDiceMode(GameInfo);
            saveVals.SaveUseShuffleMap(GameInfo);
            saveVals.SaveFriendlyRobber(GameInfo);
            saveVals.SaveUseTurnTimer(GameInfo);
            saveVals.SaveTurnTimer(GameInfo);

            // Stores the seating order so that LoadOrCreateGameInfo can rebuild selectedAiChars on
            // the next open.
            saveVals.SaveSortedPlayerIds(GameInfo);
        }
        
        public override void Dispose()
        {
        }

        void UpdatePlayerListUI()
        {
            List<PlayerDetails> allAiChars = GetAvailableAiCharsFromSelection(selectedAiChars);
            if (!string.IsNullOrEmpty(playerSearch))
            {
                // The filter is lower-cased in place and each name is lower-cased before Contains,
                // which makes the match case-insensitive.
                playerSearch = playerSearch.ToLower();
                allAiChars.RemoveAll((p) => { return !p.Name.ToLower().Contains(playerSearch); });
            }

            PlayerSelectionSlotType slotType = PlayerSelectionSlotType.AI;

            // Only AI characters are offered in the picker; the slot type is fixed to AI.
            screen.ShowPlayersSelection(allAiChars, slotType);
        }

        protected virtual List<PlayerDetails> GetAvailableAiCharsFromSelection(List<PlayerDetails> alreadySelected)
        {
            // Copies the templates, then drops any whose Name matches a selected AI. Matching by
            // name removes every difficulty of a chosen character, so picking "X" on Easy also
            // hides "X" on Hard.
            List<PlayerDetails> allAiChars = new List<PlayerDetails>(PlayerCollection.Instance.AIplayerTemplates);
            allAiChars.RemoveAll((p) => {
                foreach (var selectedP in alreadySelected)
                {
                    if (selectedP.Name == p.Name)
                        return true;
                }
                return false;
            });
            return allAiChars;
        }

        protected virtual List<PlayerDetails> GetAvailableAiCharsWithSlotIdx(int slotIdx = -1)
        {
            // With slotIdx < 0 this matches GetAvailableAiCharsFromSelection. With a slot, an
            // exact Id match is removed, but a template sharing the slot character's name with a
            // different difficulty returns false at once, so it stays offered as a swap.
            List<PlayerDetails> allAiChars = new List<PlayerDetails>(PlayerCollection.Instance.AIplayerTemplates);
            allAiChars.RemoveAll((p) =>
            {
                foreach (var selectedP in selectedAiChars)
                {
                    if (slotIdx < 0)
                    {
                        if (selectedP.Name == p.Name)
                            return true;
                    }
                    else
                    {
                        if (selectedP.Id == p.Id)
                            return true;
                        else if (selectedAiChars.Count > slotIdx && p.Name == (selectedAiChars[slotIdx].Name) && p.AiDifficulty != selectedAiChars[slotIdx].AiDifficulty)
                            return false;
                        else if (selectedP.Name == p.Name)
                            return true;
                    }
                }

                return false;
            });
            return allAiChars;
        }

        private void CreateRandomAiList()
        {
            selectedAiChars = new List<PlayerDetails>();

            PlayersCount mapPlayersCount = ScenarioSetupComponent.Instance.Scenario.PlayersCount;
            // A three-player scenario gets 3 seats; any other gets GetMaxPlayers, 4 by default.
            int playerCount = (mapPlayersCount == PlayersCount.play_with_3_players) ? 3 : GetMaxPlayers();

            // Example: 4 seats minus the local player gives 3 random AIs.
            playerCount--; // Reserved for local player
            for (int i = 0; i < playerCount; i++)
            {
                // Recomputed on every pass so that an AI picked earlier, with all its
                // difficulties, can't be picked again.
                List<PlayerDetails> avalaibleAis = GetAvailableAiCharsWithSlotIdx();
                // Range with int arguments excludes the upper bound, so the index always falls
                // inside the list.
                PlayerDetails randomAi = avalaibleAis[UnityEngine.Random.Range(0, avalaibleAis.Count)];
                selectedAiChars.Add(randomAi);
            }

            string localPlayerId = CommonNetworking.Instance.LocalPlayer.Details.Id;
            // The seating is rewritten with the local player first, then the AIs in the order they
            // were picked.
            GameInfo.SortedPlayerIds = new List<string>();
            GameInfo.SortedPlayerIds.Add(localPlayerId);
            GameInfo.SortedPlayerIds.AddRange(PlayerDetails.GetIdList(selectedAiChars));
        }

        void ShowInvitedPlayers()
        {
            isSelectingPlayer = false;
            UpdateUI();
        }

        void UpdateUI()
        {
            screen.SetupFromGameInfo(GameInfo);
            if (isSelectingPlayer)
            {
                UpdatePlayerListUI();
            }
            else
            {
                PlayerDetails p;
                List<PlayerDetails> players = new List<PlayerDetails>();
                foreach (var id in GameInfo.SortedPlayerIds)
                {
                    // Only the local player's id resolves from networking; every other id is
                    // looked up as an AI.
                    if (id == CommonNetworking.Instance.LocalPlayer.Details.Id)
                    {
                        p = CommonNetworking.Instance.LocalPlayer.Details;
                        players.Add(p);
                        continue;
                    }

                    p = PlayerCollection.Instance.GetAiDetailsById(id);
                    players.Add(p);
                }

                screen.ShowPlayersInvited(GameInfo, players, CommonNetworking.Instance.LocalPlayer.Details.Id);
            }

            // At least two AIs, which means three players including the local one.
            bool enableStart = selectedAiChars.Count >= 2;
            screen.SetStartButtonInteractable(enableStart);
            Color startButtonTooltipColor = MainMenu.Instance.Colors.CurrentColor;
            
            string startButtonTooltipText = string.Empty;
            string startButtonTooltipHeader = string.Empty;
            // The tooltip counts every seat id, not just the AIs, against MinPlayers. When there
            // are enough seats, the text and header stay empty.
            if (this.GameInfo != null && this.GameInfo.SortedPlayerIds.Count < screen.MinPlayers)
            {
                startButtonTooltipText += new UnityGameBase.Core.Globalization.LString("match_not_enough_players").Params(screen.MinPlayers);
                startButtonTooltipHeader = (string)new UnityGameBase.Core.Globalization.LString("match_cannot_start_header");
            }
            screen.SetTooltipForStartButton(startButtonTooltipColor, startButtonTooltipText, startButtonTooltipHeader);
        }

        void OnSortOrderChanged(List<string> sortedPlayerIds)
        {
            // The screen's reordered list replaces the seating directly, with no UI refresh.
            GameInfo.SortedPlayerIds = sortedPlayerIds;
        }

        void RemovePlayerFromList(PlayerDetails player, List<PlayerDetails> players)
        {
            // Removes by reference. The screen then supplies the remaining seat list, which
            // replaces the ids entirely.
            selectedAiChars.RemoveAll(p => p == player);
            GameInfo.SortedPlayerIds = PlayerDetails.GetIdList(players);
            UpdateUI();
        }

        void OnPlayerSelected(PlayerDetails player, List<PlayerDetails> players)
        {
            selectedAiChars.Add(player);
            // The screen's list already contains the new player, so the seating is taken from it
            // rather than appended to.
            GameInfo.SortedPlayerIds = PlayerDetails.GetIdList(players);
            isSelectingPlayer = false;
            UpdateUI();
        }

        void HandleOptionsChangedEvent()
        {
            GameInfo.FriendlyRobber = screen.GetFriendlyRobberCheckbox();
            GameInfo.DiceMode = screen.GetDiceModeCheckbox();
            GameInfo.UseShuffleMap = screen.GetRandomMapCheckbox();
            GameInfo.VictoryPoints = screen.GetVictoryPoints();

            // When the timer goes from off to on, the turn time resets to 180 instead of the
            // screen value. When it is turned off, TurnTime keeps its old value.
            bool wasEnabled = GameInfo.UseTurnTimer;
            GameInfo.UseTurnTimer = screen.GetTurnTimeEnabled();
            if (GameInfo.UseTurnTimer)
            {
                if (!wasEnabled)
                    GameInfo.TurnTime = 180;
                else
                    GameInfo.TurnTime = screen.GetTurnTime();
            }

            UpdateUI();
        }

        void HandleStartGameButtonClickEvent()
        {
            // Cleared first, so players from an earlier match can't carry over.
            PlayerCollection.Instance.PlayersInCurrentGame.Clear();

            PlayerDetails localPDetails = CommonNetworking.Instance.LocalPlayer.Details;
            // Index is the player's position in the seating, or -1 if the id is missing.
            localPDetails.Index = GameInfo.SortedPlayerIds.IndexOf(localPDetails.Id);
            PlayerCollection.Instance.AddPlayer(localPDetails);
            
            foreach (var ai in selectedAiChars)
            {
                int playerIdx = GameInfo.SortedPlayerIds.IndexOf(ai.Id);
                ai.Index = playerIdx;
                PlayerCollection.Instance.AddPlayer(ai);
            }

            // Overrides the options handler: a turn time of 0 from the screen turns the timer off.
            int turnTime = screen.GetTurnTime();
            GameInfo.UseTurnTimer = turnTime != 0;
            GameInfo.TurnTime = turnTime;
            GameInfo.VictoryPoints = screen.GetVictoryPoints();

            UnityEngine.Analytics.Analytics.CustomEvent("gameStarted", GameInfo.CreateUAnalyticsDict());

            // The loading screen's static settings must be set before SetState, which switches to
            // the loading state.
            CyrevioLoadingScreen.Expansion = Expansion;
            CyrevioLoadingScreen.Type = CyrevioLoadingScreen.LoadingType.INGAME_SINGLEPLAYER;
            SetState(LoadState);
        }
        
        void AddNewPlayerButtonClicked()
        {
            isSelectingPlayer = true;
            UpdateUI();
        }
    }
}
