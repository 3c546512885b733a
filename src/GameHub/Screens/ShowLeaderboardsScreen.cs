/*
 * Runs the leaderboard filter screen. Expansion toggles choose the board and raise
 * ExpansionSelected. The guild toggle, the friends-only toggle and the player search field lock
 * each other through their interactable flags. Show looks up the references and attaches every
 * listener, and Hide removes them. Each filter change rebuilds the header text. Other code reacts
 * through ExpansionSelected and the exposed toggles, search field and LeaderboardsPanel.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.Screens;
using Common.Net;
using Common.Screens.Overlay;
using Common.Unity.DistributeEntries;
using GameHub.Controllers;
using GameSparks.Api.Requests;
using GameHub.Misc;
using Common.Unity.Utilities;
using Common;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
	public class ShowLeaderboardsScreen : BaseMainMenuScreen
	{
		public System.Action<ExpansionsEnum> ExpansionSelected;

		private ExpansionsEnum selectedExpansion;

		private ShowLeaderboardsReferences refs;

		/// <summary>
		/// Like the properties below, this reads refs and so works only after Show.
		/// </summary>
		public LeaderboardsPanel LeaderboardsPanel {
			get {
				return this.refs.leaderboardsPanel;
			}
		}

		public Toggle GuildToggle 
		{
			get {
				return refs.guildsToggle;
			}
		}

		public Toggle FriendsOnlyToggle 
		{
			get {
                return refs.friendsOnlyToggle;
			}
		}

		public InputField SearchPlayerInput 
		{
			get {
				return refs.searchPlayerInput;
			}
		}

		public override void Show(System.Action onDone = null) 
		{
            base.Show(onDone);

			refs = this.screenInstance.GetComponentInChildren<ShowLeaderboardsReferences>();
			// Each lambda captures its own expansion, so one handler serves all four toggles.
			refs.GetToggleForExpansion(ExpansionsEnum.CyrevioBaseGame).onValueChanged.AddListener((isEnabled) => OnToggleChanged(ExpansionsEnum.CyrevioBaseGame, isEnabled));
			refs.GetToggleForExpansion(ExpansionsEnum.CyrevioCitiesAndKnights).onValueChanged.AddListener((isEnabled) => OnToggleChanged(ExpansionsEnum.CyrevioCitiesAndKnights, isEnabled));
			refs.GetToggleForExpansion(ExpansionsEnum.CyrevioSeafarer).onValueChanged.AddListener((isEnabled) => OnToggleChanged(ExpansionsEnum.CyrevioSeafarer, isEnabled));
            refs.GetToggleForExpansion(ExpansionsEnum.RivalsBaseGame).onValueChanged.AddListener((isEnabled) => OnToggleChanged(ExpansionsEnum.RivalsBaseGame, isEnabled));

		    refs.guildsToggle.onValueChanged.AddListener(OnGuildsToggled);
			refs.friendsOnlyToggle.onValueChanged.AddListener(OnFriendsToggled);
            refs.searchPlayerInput.onValueChanged.AddListener(OnSearchPlayerInput);
			// The screen opens with an empty, editable search field.
			EnableSearchField();
        }

        public override void Hide(System.Action onDone = null) 
		{
            // All listeners are removed because the lambdas added in Show cannot be removed one by
            // one.
            refs.GetToggleForExpansion(ExpansionsEnum.CyrevioBaseGame).onValueChanged.RemoveAllListeners();
            refs.GetToggleForExpansion(ExpansionsEnum.CyrevioCitiesAndKnights).onValueChanged.RemoveAllListeners();
            refs.GetToggleForExpansion(ExpansionsEnum.CyrevioSeafarer).onValueChanged.RemoveAllListeners();
            refs.GetToggleForExpansion(ExpansionsEnum.RivalsBaseGame).onValueChanged.RemoveAllListeners();
            refs.guildsToggle.onValueChanged.RemoveListener(OnGuildsToggled);
		    refs.friendsOnlyToggle.onValueChanged.RemoveListener(OnFriendsToggled);
            refs.searchPlayerInput.onValueChanged.RemoveListener(OnSearchPlayerInput);

            base.Hide(onDone);
        }

		/// <summary>
		/// Collapses the filter panel, turns the guild and friends-only filters off, and clears and
		/// unlocks the search field.
		/// </summary>
		public void ResetToggles()
		{
			refs.expandableFilterPanel.Show(false);
			refs.guildsToggle.SetToggleIsOn(false, true);
			refs.friendsOnlyToggle.SetToggleIsOn(false, true);
			EnableSearchField();
		}

		/// <summary>
		/// Needs an expansion that GetToggleForExpansion maps, since its result is used directly.
		/// </summary>
		public void SetExpansionFilter(ExpansionsEnum expansion)
		{
            selectedExpansion = expansion;

            refs.GetToggleForExpansion(this.selectedExpansion).SetToggleIsOn(true, true);
			SetFilterText();
		}

		/// <summary>
		/// Guild mode shows only the guilds title. Otherwise the header is the expansion name with
		/// optional parts joined by commas. With friends-only on and a name typed, it reads
		/// expansion, friends-only text, searched-player text.
		/// </summary>
		private void SetFilterText()
		{
			if (refs.filterHeader != null)
			{
				if (refs.guildsToggle.isOn)
				{
					refs.filterHeader.text = new LString("mainmenu_banner_Guilds");
				}
				else
				{
					var exName = Expansions.GetLocaForExpansionsEnum(this.selectedExpansion);
					if (refs.friendsOnlyToggle.isOn)
					{
						exName += ", " + new LString("leaderboards_friends_only");
					}
					var playerSearched = this.refs.searchPlayerInput.text;
					if(!string.IsNullOrEmpty(playerSearched)){
						exName += ", " + new LString("leaderboards_player_searched").Params(playerSearched);
					}
					refs.filterHeader.text = exName;
				}
			}
		}

		private void OnToggleChanged(ExpansionsEnum exp, bool isEnabled)
		{
            this.selectedExpansion = exp;
			refs.expandableFilterPanel.Show(false);
			this.SetFilterText();

            // The callback fires on both on and off changes; only an on change raises
            // ExpansionSelected, but selectedExpansion is set either way.
            if (this.ExpansionSelected != null && isEnabled)
            {
                this.ExpansionSelected(exp);
            }
		}

	    /// <summary>
	    /// In guild mode the expansion toggles are locked and all turned off. Leaving it unlocks
	    /// them and turns on only the last selected expansion. The search field is locked and
	    /// cleared while guilds are shown.
	    /// </summary>
	    private void OnGuildsToggled(bool isEnabled)
	    {
			refs.expandableFilterPanel.Show(false);

			var enableOtherToggles = !isEnabled;
	        refs.GetToggleForExpansion(ExpansionsEnum.CyrevioBaseGame).interactable = enableOtherToggles;
	        refs.GetToggleForExpansion(ExpansionsEnum.CyrevioCitiesAndKnights).interactable = enableOtherToggles;
	        refs.GetToggleForExpansion(ExpansionsEnum.CyrevioSeafarer).interactable = enableOtherToggles;
            refs.GetToggleForExpansion(ExpansionsEnum.RivalsBaseGame).interactable = enableOtherToggles;
            refs.GetToggleForExpansion(ExpansionsEnum.CyrevioBaseGame).SetToggleIsOn(enableOtherToggles && this.selectedExpansion == ExpansionsEnum.CyrevioBaseGame);
            refs.GetToggleForExpansion(ExpansionsEnum.CyrevioCitiesAndKnights).SetToggleIsOn(enableOtherToggles && this.selectedExpansion == ExpansionsEnum.CyrevioCitiesAndKnights);
            refs.GetToggleForExpansion(ExpansionsEnum.CyrevioSeafarer).SetToggleIsOn(enableOtherToggles && this.selectedExpansion == ExpansionsEnum.CyrevioSeafarer);
			refs.GetToggleForExpansion(ExpansionsEnum.RivalsBaseGame).SetToggleIsOn(enableOtherToggles && this.selectedExpansion == ExpansionsEnum.RivalsBaseGame);
            SetFilterText();

		    EnableSearchField(!isEnabled);
        }

		/// <summary>
		/// Friends-only locks and clears the search field; turning it off unlocks the field.
		/// </summary>
		private void OnFriendsToggled(bool isEnabled)
		{
			refs.expandableFilterPanel.Show(false);
			SetFilterText();

			EnableSearchField(!isEnabled);
		}

		/// <summary>
		/// The text is cleared whether the field is being enabled or disabled.
		/// </summary>
		private void EnableSearchField(bool enableInput = true)
		{
			refs.searchPlayerInput.interactable = enableInput;
			refs.searchPlayerInput.text = string.Empty;
		}

		/// <summary>
		/// Any search text locks the guild and friends-only toggles; an empty field unlocks them.
		/// </summary>
		private void OnSearchPlayerInput(string input)
		{
			bool disableFilters = string.IsNullOrEmpty(input);
			refs.guildsToggle.interactable = disableFilters;
            refs.friendsOnlyToggle.interactable = disableFilters;
			SetFilterText();
		}
	}
}
