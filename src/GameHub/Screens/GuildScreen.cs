/*
 * Drives the guild menu screen. On Show it takes the panel references from the instantiated
 * screen, wires their events and shows the guild list. After that, SwitchToPanel moves between the
 * overview, create and edit panels and keeps one CurrentPanel visible. Picking a guild shows the
 * list's copy at once, then asks the server for fresh details. The reply either refreshes the
 * overview and list entry or, if the guild is gone, removes it and queues a notice. Hide undoes
 * the event wiring from Show. The file also holds GuildSlotEntry, one toggle row of the guild
 * list.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.RT;
using UnityGameBase.Core.XUI;
using Common.Unity.DistributeEntries;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
	public class GuildScreen : BaseMainMenuScreen 
	{
		/// <summary>
		/// Raised at the end of each SwitchToPanel call with a non-null panel, after the panel is
		/// shown and the buttons are updated.
		/// </summary>
		public event System.Action<BasePanel> PanelSwitched;

		public GuildListPanel GuildListPanel { get; private set; }
		public GuildCreatePanel GuildCreatePanel { get; private set; }
		public GuildOverviewPanel GuildOverviewPanel { get; private set; }
		public GuildEditPanel GuildEditPanel { get; private set; }

		public BasePanel CurrentPanel { get; private set; }
		/// <summary>
		/// Looked up on every Show from the screen instance; every member that reads refs needs
		/// Show to have run first.
		/// </summary>
		private GuildReferences refs;

		private Common.Net.PlayerDetails playerDetails;
		/// <summary>
		/// The guild whose details were last requested; the server reply compares its Id against
		/// this to drop stale answers. It survives Hide, so when it is non-null, Show leaves the
		/// create and overview panels as they were.
		/// </summary>
		private Common.Net.Guild selectedGuild;

		public override void Show(System.Action onDone = null) {
			base.Show(onDone);

			refs = screenInstance.GetComponentInChildren<GuildReferences>();

			this.GuildListPanel = refs.guildListPanel;
			this.GuildListPanel.GuildEntryClicked += ShowGuildDetails;

			this.GuildCreatePanel = refs.guildCreatePanel;
			this.GuildCreatePanel.OnCancelledEvent += OnCancelledPanel;

			this.GuildOverviewPanel = refs.guildOverviewPanel;
			this.GuildOverviewPanel.OnCancelledEvent += OnCancelledPanel;
            this.GuildOverviewPanel.EditButtonClicked += OnEditGuildButtonPressed;

			this.GuildEditPanel = refs.guildEditPanel;
			this.GuildEditPanel.OnCancelledEvent += OnCancelledPanel;
			this.GuildEditPanel.BackButtonClicked += OnBackButtonEditClicked;

            // Accepting or declining a join request refreshes the edit or overview panel if it is
            // current; Hide removes these handlers.
            States.GuildRequestReceivedHandler.Instance.AcceptGuildJoin += OnUpdateScreen;
            States.GuildRequestReceivedHandler.Instance.DeclineGuildJoin += OnUpdateScreen;

            this.refs.gotoMyGuildButton.onClick.AddListener(OnGotoMyGuildButtonClicked);

			// Only credential-authenticated players of level 10 or higher get the create button
			// listener and an unlocked look; everyone else sees the lock overlay, the locked text
			// colour and a tooltip.
			if (Common.Net.CommonNetworking.Instance.Authentication.AuthType == Common.Net.AuthenticationType.Credentials && Common.Net.CommonNetworking.Instance.LocalPlayer.Details.Level >= 10) {
				this.refs.guildLockedTransform.gameObject.SetActive(false);
				this.refs.createGuildButton.onClick.AddListener(OnCreateButtonClicked);
				this.refs.guildLabel.color = this.refs.normalButtonTextColor;
				this.refs.buttonToolTip.enabled = false;
			} else {
				this.refs.guildLockedTransform.gameObject.SetActive(true);
				this.refs.guildLabel.color = this.refs.lockedButtonTextColor;
				this.refs.buttonToolTip.enabled = true;
			}

			this.GuildListPanel.Show();

			// With no guild selected yet, only the list stays visible.
			if (selectedGuild == null) {
				refs.guildCreatePanel.Hide(null);
				refs.guildOverviewPanel.Hide(null);
			}

			// Cached before UpdateButtons, which reads guild membership from it.
			playerDetails = Common.Net.CommonNetworking.Instance.LocalPlayer.Details;

			UpdateButtons();
		}

        /// <summary>
        /// Re-shows only the panel that is already current; while the list or create panel is
        /// current the update is ignored.
        /// </summary>
        private void OnUpdateScreen(Common.Net.Guild guild)
        {
            if (CurrentPanel == GuildEditPanel)
            {
                GuildEditPanel.ActiveGuild = guild;
                SwitchToPanel(GuildEditPanel);
            }
            else if(CurrentPanel == GuildOverviewPanel)
            {
                GuildOverviewPanel.SetActiveGuild(guild);
                SwitchToPanel(GuildOverviewPanel);
            }
        }

		/// <summary>
		/// Removes the handlers added in Show and hides the overview and list panels; CurrentPanel
		/// keeps its value.
		/// </summary>
		public override void Hide(System.Action onDone = null) {
			base.Hide(onDone);
            States.GuildRequestReceivedHandler.Instance.AcceptGuildJoin -= OnUpdateScreen;
            States.GuildRequestReceivedHandler.Instance.DeclineGuildJoin -= OnUpdateScreen;
            this.GuildListPanel.GuildEntryClicked -= ShowGuildDetails;
			this.refs.gotoMyGuildButton.onClick.RemoveListener(OnGotoMyGuildButtonClicked);
			this.refs.createGuildButton.onClick.RemoveListener(OnCreateButtonClicked);

			this.GuildCreatePanel.OnCancelledEvent -= OnCancelledPanel;

            this.GuildOverviewPanel.OnCancelledEvent -= OnCancelledPanel;
            this.GuildOverviewPanel.EditButtonClicked -= OnEditGuildButtonPressed;
            GuildOverviewPanel.Hide(null, false);

			this.GuildEditPanel.BackButtonClicked -= OnBackButtonEditClicked;
			
			this.GuildListPanel.Hide(null, false);

			ShowCenteredPanel(false);
		}

		/// <summary>
		/// Swaps the small centered background panel and the games panel on desktop, so exactly one
		/// of the two is shown.
		/// </summary>
		private void ShowCenteredPanel(bool show)
		{
			GameHub.Misc.ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(show);
			MainMenu.Instance.ShowGamesPanelOnDesktop(!show);
		}

        private void OnEditGuildButtonPressed()
        {
            // The edit panel works on the guild the overview currently shows.
            GuildEditPanel.ActiveGuild = GuildOverviewPanel.ActiveGuild;
            SwitchToPanel(GuildEditPanel);
        }

		private void OnCancelledPanel()
		{
			ShowCenteredPanel(false);
		}

		private void OnBackButtonEditClicked()
		{
			SwitchToPanel(this.GuildOverviewPanel);
		}

		/// <summary>
		/// Hides the previous panel only if it differs, so switching to the current panel just
		/// shows it again. Passing null hides the current panel and brings the games panel back,
		/// but leaves CurrentPanel set and raises no PanelSwitched.
		/// </summary>
		public void SwitchToPanel(BasePanel panel) {
			// Clears any loader left on a list entry by an earlier selection.
			GuildListPanel.DisableAllLoaders();

			if (panel == null) {
				// override to hide the current panel
				if (CurrentPanel != null) {
					CurrentPanel.Hide();
				}
				ShowCenteredPanel(false);
				return;
			}

			if (CurrentPanel != null && CurrentPanel != panel) {
				CurrentPanel.Hide();
			}

			CurrentPanel = panel;
			CurrentPanel.Show();
			ShowCenteredPanel(CurrentPanel != null);

            UpdateButtons();

			if (PanelSwitched != null)
			{
				PanelSwitched(panel);
			}
		}

		/// <summary>
		/// Shows the player's own guild from the locally held guild data, then marks the matching
		/// entry in the list.
		/// </summary>
		public void OnGotoMyGuildButtonClicked() {
			this.GuildOverviewPanel.SetActiveGuild(Common.Net.CommonNetworking.Instance.LocalPlayer.Guilds.Guild);
			SwitchToPanel(this.GuildOverviewPanel);
			this.GuildListPanel.SelectGuild(this.GuildOverviewPanel.ActiveGuild);
		}

		public void OnCreateButtonClicked() {
			SwitchToPanel(GuildCreatePanel);
		}

		/// <summary>
		/// Membership picks which of the create and go-to-my-guild buttons is visible.
		/// Go-to-my-guild is clickable only when no other panel is current and either the overview
		/// is hidden or it shows a guild whose name differs from the player's guild name. For
		/// example, viewing another guild enables it and viewing your own disables it.
		/// </summary>
		public void UpdateButtons() {
			refs.createGuildButton.gameObject.SetActive(!playerDetails.IsInGuild());
			refs.gotoMyGuildButton.gameObject.SetActive(playerDetails.IsInGuild());

            if (CurrentPanel == null || CurrentPanel == GuildOverviewPanel)
            {
                refs.gotoMyGuildButton.interactable = !GuildOverviewPanel.IsShowing || (GuildOverviewPanel.ActiveGuild != null && GuildOverviewPanel.ActiveGuild.Name != playerDetails.GuildName);
            }
            else
            {
                refs.gotoMyGuildButton.interactable = false;
            }
		}

		/// <summary>
		/// A null guild clears the selection and hides the current panel. Otherwise the overview
		/// shows the given guild at once, and if the player is connected a details request follows
		/// whose callback runs later.
		/// </summary>
		public void ShowGuildDetails(Common.Net.Guild g)
		{
			if (g != null) {
				selectedGuild = g;
				this.GuildOverviewPanel.SetActiveGuild(g);
				SwitchToPanel(this.GuildOverviewPanel);
				UpdateButtons();

				if (!Common.Net.CommonNetworking.Instance.IsConnected) {
					return;
				}

				Common.Net.CommonNetworking.Instance.GameSparksSender.SendGetGuildDetailsForId(g.Id, guild =>
					{
						// A reply for a guild that is no longer selected is dropped, so a slow
						// answer cannot overwrite a newer selection.
						if (this.selectedGuild != null && guild != null)
						{
							if (this.selectedGuild.Id != guild.Id)
							{
								// an update was issued while we were still waiting for the response
								// the old information is no longer valid
								return;
							}
						}

                        // A null reply means the guild no longer exists. The panel closes, the
                        // list entry is removed by the id of the guild first clicked, and an
                        // OK/Cancel overlay tells the user; confirming hides the window-layer
                        // overlays.
                        this.selectedGuild = guild;
                        if (selectedGuild != null)
	                    {
                            this.GuildOverviewPanel.SetActiveGuild(guild);
                            this.SwitchToPanel(this.GuildOverviewPanel);
                            GuildListPanel.UpdateGuild(guild);
                        }
                        else
                        {
                            SwitchToPanel(null);
                            GuildListPanel.RemoveGuild(g.Id);
                            
                            var title = new LString("mainmenu_banner_Guilds");
                            var text = new LString("guild_doesnt_exist");
                            Common.Screens.Overlay.OverlaySetup overlay = Common.Screens.Overlay.OverlaySetup.CreateSimpleWithConfirmCancel(Common.Screens.Overlay.OverlayType.MAINMENU, text, title, () =>
                                {
                                    Common.Screens.OverlayGenerator.Instance.HideOverlays(Common.Screens.Overlay.OverlayLayer.WINDOW, this, null);
                                }, null, null);
                            overlay.ButtonNaming = Common.Screens.Overlay.ButtonNaming.OK_CANCEL;
                            Common.Screens.OverlayGenerator.Instance.EnqueueOverlay(Common.Screens.Overlay.OverlayLayer.WINDOW, this, overlay, false);
                        }

                        this.UpdateButtons();
					});
			} else {
				selectedGuild = null;
				SwitchToPanel(null);
			}
			UpdateButtons();
		}
	}

}

namespace GameHub.Screens
{
	/// <summary>
	/// A toggle row for one guild. UpdateEntry fills its labels. A user toggle raises
	/// OnGuildSelected, while SetToggleIsOn changes the state without raising it.
	/// </summary>
	public class GuildSlotEntry : MonoBehaviour, IEntry<Common.Net.Guild>
	{
		#region IEntry implementation

		GameObject IEntry<Common.Net.Guild>.gameObject {
			get {
				return base.gameObject;
			}
		}

		#endregion

		public event System.Action<Common.Net.Guild, bool> OnGuildSelected;

		[SerializeField]
		private Toggle toggle;
		[SerializeField]
		private UnityGameBase.Core.XUI.LocalizedTextComponent guildName;
		[SerializeField]
		private LocalizedTextComponent memberCount;
        [SerializeField]
        private LocalizedTextComponent elo;
		[SerializeField]
		private GameObject loader;


		public string EntryId 
		{ 
			get { 
				return this.DataObject.Id;
			}
		}

		public Common.Net.Guild DataObject { get; private set; }

		/// <summary>
		/// Set to false while SetToggleIsOn runs, so the onValueChanged callback it triggers is not
		/// reported as a user selection.
		/// </summary>
		private bool enableEvents = false;

		public bool IsToggled
		{
			get {
				return this.toggle.isOn;
			}
		}

		private void Awake() 
		{
			this.enableEvents = true;
			this.SetLoaderActive(false);
            this.toggle.onValueChanged.AddListener(OnClick);
		}


		public void UpdateEntry(Common.Net.Guild guild) 
		{
            this.DataObject = guild;
            guildName.text = guild.Name;
		    this.elo.text = "Elo: " + guild.Elo;
            // A guild with 12 members shows the localized header, a space, then 12.
            this.memberCount.text = new LString("guild_members_header") + " " + guild.MemberCount;
		}

		public void DestroyEntry() {
			MonoBehaviour.Destroy(this.gameObject);
		}

		#region HELPERS

		public void SetLoaderActive(bool activeLoader = true) {
			this.loader.SetActive(activeLoader);
		}

		/// <summary>
		/// Turning the toggle off also hides the loader; turning it on leaves the loader as it is.
		/// </summary>
		public void SetToggleIsOn(bool isOn) {
			this.enableEvents = false;
			toggle.SetToggleIsOn(isOn, true);
			this.enableEvents = true;
			if (!isOn) {
				this.SetLoaderActive(false);
			}
		}

		#endregion

		#region EVENTHANDLING

		/// <summary>
		/// The loader appears only when a listener exists and the toggle was switched on, marking a
		/// pending details load.
		/// </summary>
		private void OnClick(bool toggled) {
			if (this.enableEvents) {
				if (this.OnGuildSelected != null) {
					this.OnGuildSelected(this.DataObject, toggled);

					if (toggled) {
						this.SetLoaderActive(true);
					}
				}
			}
		}

		#endregion

		#region IEntry<Guild> Members

		public void SetInteractable(bool connected) 
		{
			toggle.interactable = connected;
		}

		#endregion
	}
}
