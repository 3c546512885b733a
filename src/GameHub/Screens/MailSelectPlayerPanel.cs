/*
 * Lists online players with a checkbox each and keeps the checked ones in SelectedPlayers, one
 * entry per player id. The send button works only while at least one player is selected and the
 * panel is interactable, and pressing it raises PlayersSelectedEvent. Each Show clears the
 * selection and registers the back handler, and Hide removes the send listener and the back
 * handler again.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class MailSelectPlayerPanel : BasePlayerListPanel<MailSelectPlayerEntry>
    {
		[SerializeField]
		private Button sendButton;

		public List<PlayerDetails> SelectedPlayers { get; private set; }
		public event Action PlayersSelectedEvent;

        /// <summary>
        /// The list is created in Awake, so it exists before SetInteractable or Show can check its
        /// Count.
        /// </summary>
        private void Awake()
        {
            this.SelectedPlayers = new List<PlayerDetails>();
            this.CheckSendButtonInteractable();
        }

        public override void SetInteractable(bool connected)
        {
            base.SetInteractable(connected);
            CheckSendButtonInteractable();
        }

        void OnSendClicked()
		{
        	if (PlayersSelectedEvent != null)
			{
				this.PlayersSelectedEvent();
			}
		}

		/// <summary>
		/// Turning a toggle on adds the player only if no entry with the same Id is present.
		/// Turning it off removes every entry with that Id. Toggling the same player on twice
		/// therefore still leaves Count at 1.
		/// </summary>
		void OnToggled(bool toggled, PlayerDetails details)
		{
            if (toggled == true)
			{
                if (this.SelectedPlayers.Find((p) => { return p.Id == details.Id; }) == null)
                {
                    this.SelectedPlayers.Add(details);
                }
			}
			else
			{
                this.SelectedPlayers.RemoveAll((p) => { return p.Id == details.Id; });
			}

            this.CheckSendButtonInteractable();
		}

        void CheckSendButtonInteractable()
        {
            this.sendButton.interactable = (this.SelectedPlayers.Count > 0) && this.IsInteractable;
        }

        /// <summary>
        /// The listener reads slot.DataObject at click time, not when it is set up, so a slot that
        /// is later reused for another player reports that player.
        /// </summary>
        protected override void SetupSlot(MailSelectPlayerEntry slot)
		{
            base.SetupSlot(slot);
            slot.Toggle.onValueChanged.AddListener((toggled) =>
                {
                    OnToggled(toggled, slot.DataObject);
                });
        }

        /// <summary>
        /// Switches the desktop layout to the small centered panel and hides the games panel. The
        /// listener added here is removed in Hide.
        /// </summary>
        public override void Show()
        {
            base.Show();

            GameHub.Misc.ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(true);
            MainMenu.Instance.ShowGamesPanelOnDesktop(false);

            this.SelectedPlayers.Clear();
            this.CheckSendButtonInteractable();

            this.sendButton.onClick.AddListener(OnSendClicked);

            BackButtonHandler.Instance.AddListener(OnCloseClicked, true, GetComponent<RectTransform>());
        }

        /// <summary>
        /// Does nothing while the back button is disabled. Otherwise it restores the desktop main
        /// menu layout before the base close.
        /// </summary>
        protected override void OnCloseClicked()
        {
            if (!BackButtonHandler.IsBackButtonEnabled)
                return;

            // back in the main menu
            GameHub.Misc.ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(false);
            MainMenu.Instance.ShowGamesPanelOnDesktop(true);

            base.OnCloseClicked();
        }

        override public void Hide(bool instantly = false)
        {
            this.sendButton.onClick.RemoveListener(OnSendClicked);

            BackButtonHandler.Instance.RemoveListener(OnCloseClicked);

            base.Hide(instantly);
        }

		protected override string GetEmptyPanelText()
		{
			if (String.IsNullOrEmpty(this.currentSearch))
			{
				return (string)new LString("friends_search_for_new_friends");
			}
			else
			{
				return new LString("friends_search_friend_not_found").Params(this.currentSearch);
			}
		}

        /// <summary>
        /// Entries are ordered by name using string.CompareTo, which compares according to the
        /// current culture.
        /// </summary>
        protected override void SortEntries()
        {
            this.entries.Sort((a, b) =>
                {
                    return a.DataObject.Name.CompareTo(b.DataObject.Name);
                });
        }
    }
}
