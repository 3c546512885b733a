/*
 * Shows mails as slots in a list and re-raises each slot's remove, reply, select, block and report
 * clicks as events of its own. A search string filters the list: on mobile input it is applied
 * when the touch keyboard finishes, otherwise on every edit. IsShowing guards Show, so the
 * listeners are added only once per visible period, and Hide removes them.
 */
using System;
using System.Collections.Generic;
using Common.Unity.DistributeEntries;
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.Net;
using GameHub.Misc.ScreenAnimation;
using Common.Net.MailSystem;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
    /// <summary>
    /// Panel with a list of mails, newest on top. Can be filtered via the search field.
    /// </summary>
    public class MailboxPanel: DistributeEntriesAsync<MailEntry, Mail>
	{
        [SerializeField]
        private InputField searchMailInput;

        [SerializeField]
        private ScreenElementsAnimationController elementsController;

        /// <summary>
        /// Holds the filter that FilterDataObjects and GetEmptyPanelText read. An empty string
        /// means no filter.
        /// </summary>
        private string currentSearch = string.Empty;

        public event Action<Mail> RemoveButtonEvent;
		public event Action<Mail> ReplyButtonEvent;
        public event Action<Mail> MailSelectedEvent;
		public event Action<string> ReportButtonEvent;
		public event Action<string> BlockButtonEvent;
        public bool IsShowing { get; private set; }

        public void Show()
        {
            // Show returns at once if the panel is already showing, so calling it twice adds no
            // listeners and does not replay the animation.
            if (!this.IsShowing)
            {
                this.IsShowing = true;
                this.gameObject.SetActive(true);
                this.elementsController.Show();

                if (this.searchMailInput != null)
                {
                    this.searchMailInput.text = string.Empty;
                    this.currentSearch = string.Empty;

                    if (GameRoot.UsesMobileInput())
                    {
                        // The handler is removed before it is added, so at most one copy stays
                        // subscribed even if Hide was skipped.
                        this.searchMailInput.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished;
                        this.searchMailInput.TouchKeyboardInputFinishedEvent += OnTouchKeyboardInputFinished;
                    }
                    else
                    {
                        this.searchMailInput.onValueChanged.AddListener(OnSearchFieldEdited);
                    }
                }
            }
        }

        public void Hide(bool instantly = false)
        {
            // Animates out only when showing and not told to hide instantly. Otherwise the object
            // is turned off immediately. IsShowing turns false at once, even while the animation
            // is still running.
            if (!instantly && this.IsShowing)
            {
                this.elementsController.Hide(() => { this.gameObject.SetActive(false); });
            }
            else
            {
                this.gameObject.SetActive(false);
            }

            this.IsShowing = false;

            if (this.searchMailInput != null)
            {
                if (GameRoot.UsesMobileInput())
                {
                    this.searchMailInput.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished;
                }
                else
                {
                    this.searchMailInput.onValueChanged.RemoveListener(OnSearchFieldEdited);
                }
            }
        }

        /// <summary>
        /// Left empty, so the connection state has no effect on this panel.
        /// </summary>
        public override void SetInteractable(bool connected)
        {
        }

        /// <summary>
        /// Refilling the list from the existing dataList makes FilterDataObjects and the sort run
        /// again with the new search.
        /// </summary>
        private void OnSearchFieldEdited(string search)
        {
            this.currentSearch = search;
            this.UpdateListOfSlots(this.dataList, false, true);
        }

        /// <summary>
        /// Comparing b to a gives descending order. A mail dated later sorts before an earlier one.
        /// </summary>
        protected override void SortEntries()
        {
            // sorted newest on top
            this.entries.Sort((a, b) =>
                {
                    return b.DataObject.Date.CompareTo(a.DataObject.Date);
                });
        }

    	/// <summary>
    	/// The search is lowercased before it is passed to EntryContains, for example "Bob" becomes
    	/// "bob". With no search, the original list is returned rather than a copy.
    	/// </summary>
    	protected override List<Mail> FilterDataObjects()
    	{
            if (!string.IsNullOrEmpty(this.currentSearch))
            {
                string searchLower = this.currentSearch.ToLower();
                return this.dataList.FindAll((m) => { return m.EntryContains(searchLower); });
            }
            else
            {
                return this.dataList;
            }
    	}

		protected override string GetEmptyPanelText()
		{
            if (!string.IsNullOrEmpty(this.currentSearch))
			{
                return new LString("mainmenu_message_empty_without_name").Params(this.currentSearch);
			}
			else
			{
                return (string)new LString("mainmenu_message_empty");
			}
		}

		/// <summary>
		/// Only these forwarding handlers are attached. Each one raises the matching event of this
		/// panel, if anyone is subscribed.
		/// </summary>
		protected override void SetupSlot(MailEntry slot)
        {
            slot.RemoveMailEvent += OnRemoveClicked;
            slot.ReplyMailEvent += OnReplyClicked;
            slot.MailSelectedEvent += OnMailSelected;
            slot.BlockPlayerEvent += OnBlockClicked;
            slot.ReportPlayerEvent += OnReportClicked;
        }

        private void OnBlockClicked(string playerId)
        {
            TrySend(this.BlockButtonEvent, playerId);
        }

        private void OnReportClicked(string playerId)
        {
            TrySend(this.ReportButtonEvent, playerId);
        }

        private void OnMailSelected(Mail m)
        {
            TrySend(this.MailSelectedEvent, m);
        }

        private void OnRemoveClicked(Mail m)
        {
            TrySend(this.RemoveButtonEvent, m);
        }

        private void OnReplyClicked(Mail m)
        {
            TrySend(this.ReplyButtonEvent, m);
        }

        private void TrySend(Action<string> action, string s)
        {
            if (action != null)
            {
                action(s);
            }
        }

        private void TrySend(Action<Mail> action, Mail m)
        {
            if (action != null)
            {
                action(m);
            }
        }
        
        /// <summary>
        /// A cancelled or failed keyboard entry leaves the current filter unchanged.
        /// </summary>
        private void OnTouchKeyboardInputFinished(string message, bool success)
        {
            if (success)
            {
                this.OnSearchFieldEdited(message);
            }
        }
    }
}
