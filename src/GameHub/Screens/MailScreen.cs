/*
 * Drives the mail screen: it wires the inbox, a cloned outbox, the compose, read and
 * friend-selection panels, and turns their clicks into public events for outside code. Outside
 * code answers those events by calling back in, for example ShowInbox, UpdateMails or
 * SwitchToSelectFriends. Show must run before any other member, because it looks up the
 * MailReferences that every method uses. Hide removes exactly the handlers Show added, so each
 * Show needs a matching Hide, or a handler gets added twice. The send-mail button is disabled
 * while the friend picker is open, and every way out of the picker or compose panel turns it back
 * on.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using System.Collections.Generic;
using Common.Net.MailSystem;
using Common.Net;
using System;
using GameHub.Misc.ScreenAnimation;

namespace GameHub.Screens
{
    public class MailScreen: BaseMainMenuScreen
    {
        /// <summary>
        /// This enum and the State property are declared here, but no shown method assigns State,
        /// so it keeps its default of SEND_MAIL.
        /// </summary>
        public enum PanelState
        {
            SEND_MAIL,
            SELECT_FRIEND,
        }

        private MailReferences refs;

        public PanelState State { get; private set; }

        public event System.Action InboxButtonClickedEvent;
        public event System.Action OutboxButtonClickedEvent;
        public event System.Action ToSendMailPanelButtonClickedEvent;
        public event System.Action<string> ReportButtonEvent;
        public event System.Action<string> BlockButtonEvent;
        public event System.Action<Mail> MailReadEvent;
        public event System.Action<Mail> RemoveMailEvent;
        /// <summary>
        /// A plain delegate field rather than an event, so outside code can also assign or invoke
        /// it directly.
        /// </summary>
        public System.Action<string, string, List<PlayerDetails>> SendMailClickEvent;

        /// <summary>
        /// The inbox is the panel placed in the prefab. The outbox is a runtime copy of it, created
        /// on the first Show and reused afterwards.
        /// </summary>
        private MailboxPanel Inbox { get { return this.refs.mailBoxPanel; } }
        private MailboxPanel Outbox { get; set; }
        public bool IsScreenVisible { get; private set; }
        public bool IsShowingOutBox { get { return this.Outbox.IsShowing; } }

        /// <summary>
        /// IsScreenVisible is set before base.Show, so it is already true while the screen opens.
        /// The references are fetched again on every show.
        /// </summary>
        public override void Show(System.Action onDone = null)
        {
            IsScreenVisible = true;
            base.Show(onDone);

            this.refs = this.screenInstance.GetComponentInChildren<MailReferences>();

            this.refs.mailPanel.SendMailEvent += OnSendMail;

            this.refs.inboxToggle.onValueChanged.AddListener(OnInboxButtonClicked);
            this.refs.outboxToggle.onValueChanged.AddListener(OnOutboxButtonClicked);
            this.refs.mailSendButton.onClick.AddListener(OnSendMailButtonClicked);

            // All three sub-panels start hidden and instantly, so only the mailbox list is visible
            // when the screen opens.
            this.refs.selectPlayerPanel.Hide(true);
            this.refs.selectPlayerPanel.CloseEvent += OnSelectionCancelled;
            this.refs.selectPlayerPanel.PlayersSelectedEvent += OnPlayersSelected;

            this.refs.mailPanel.Hide(true);
            this.refs.mailPanel.CancelMailClickEvent += OnMailWriteCancelled;

            this.refs.mailReadPanel.OnReplyClicked += OnReplyMail;
            this.refs.mailReadPanel.OnCancelledEvent += OnMailReadCancelled;
            this.refs.mailReadPanel.Hide(null, true);

            // Only the first Show clones the inbox. Later shows reuse the same outbox object,
            // because Outbox is never reset to null.
            if (this.Outbox == null)
            {
                this.Outbox = GameObject.Instantiate(this.refs.mailBoxPanel);
                // The copy is reparented next to the inbox. Its anchored position, size and scale
                // are then copied over, so the two lists sit in the same spot and can be swapped.
                this.Outbox.transform.SetParent(this.refs.mailBoxPanel.transform.parent, true);

                RectTransform outboxTransform = this.Outbox.GetComponent<RectTransform>();
                RectTransform inboxTransform = this.Inbox.GetComponent<RectTransform>();
                outboxTransform.anchoredPosition3D = inboxTransform.anchoredPosition3D;
                outboxTransform.sizeDelta = inboxTransform.sizeDelta;
                outboxTransform.anchoredPosition3D = inboxTransform.anchoredPosition3D;
                this.Outbox.transform.localScale = this.Inbox.transform.localScale;
            }

            // Both lists are given distinct GameObject names, since the clone otherwise gets
            // Unity's default copy name.
            this.Inbox.gameObject.name = "Inbox";
            this.Outbox.gameObject.name = "Outbox";

            // The outbox gets no reply handler. Only inbox mails can be answered from the list.
            this.Outbox.MailSelectedEvent += ShowEmail;
            this.Outbox.BlockButtonEvent += OnBlockPlayer;
            this.Outbox.RemoveButtonEvent += OnRemoveMail;
            this.Outbox.ReportButtonEvent += OnReportPlayer;
            this.Inbox.MailSelectedEvent += ShowEmail;
            this.Inbox.BlockButtonEvent += OnBlockPlayer;
            this.Inbox.RemoveButtonEvent += OnRemoveMail;
            this.Inbox.ReportButtonEvent += OnReportPlayer;
            this.Inbox.ReplyButtonEvent += OnReplyMail;

            // The toggle state that survives from the last visit decides which list opens. The
            // other list is hidden instantly, so it does not animate away.
            if (this.refs.inboxToggle.isOn)
            {
                this.Inbox.Show();
                this.Outbox.Hide(true);
            }
            else
            {
                this.Outbox.Show();
                this.Inbox.Hide(true);
            }
        }

        /// <summary>
        /// Unsubscribes in the same groups that Show subscribed. It then calls OnSelectionCancelled
        /// to re-enable the send button, in case the screen closes while the friend picker is open.
        /// </summary>
        public override void Hide(System.Action onDone = null)
        {
            IsScreenVisible = false;

            this.refs.mailPanel.SendMailEvent -= OnSendMail;
            this.refs.inboxToggle.onValueChanged.RemoveListener(OnInboxButtonClicked);
            this.refs.outboxToggle.onValueChanged.RemoveListener(OnOutboxButtonClicked);
            this.refs.mailSendButton.onClick.RemoveListener(OnSendMailButtonClicked);

            this.refs.selectPlayerPanel.CloseEvent -= OnSelectionCancelled;
            this.refs.selectPlayerPanel.PlayersSelectedEvent -= OnPlayersSelected;

            this.refs.mailReadPanel.OnReplyClicked -= OnReplyMail;
            this.refs.mailReadPanel.OnCancelledEvent -= OnMailReadCancelled;

            Outbox.MailSelectedEvent -= ShowEmail;
            Outbox.BlockButtonEvent -= OnBlockPlayer;
            Outbox.RemoveButtonEvent -= OnRemoveMail;
            Outbox.ReportButtonEvent -= OnReportPlayer;
            Inbox.MailSelectedEvent -= ShowEmail;
            Inbox.BlockButtonEvent -= OnBlockPlayer;
            Inbox.RemoveButtonEvent -= OnRemoveMail;
            Inbox.ReportButtonEvent -= OnReportPlayer;
            Inbox.ReplyButtonEvent -= OnReplyMail;

            OnSelectionCancelled();
            base.Hide(onDone);
        }

        /// <summary>
        /// Passes the connection state to the inbox, compose, read and selection panels.
        /// </summary>
        public void SetInteractable(bool connected)
        {
            this.refs.mailBoxPanel.SetInteractable(connected);
            this.refs.mailPanel.SetInteractable(connected);
            this.refs.mailReadPanel.SetInteractable(connected);
            this.refs.selectPlayerPanel.SetInteractable(connected);
        }

        private void OnBlockPlayer(string playerId)
        {
            TrySend(this.BlockButtonEvent, playerId);
        }

        private void OnReportPlayer(string playerId)
        {
            TrySend(this.ReportButtonEvent, playerId);
        }

        /// <summary>
        /// If the mail being removed is the one open in the read panel, that panel closes with its
        /// animation and the small centered background is turned off. Only then is the removal
        /// event raised.
        /// </summary>
        private void OnRemoveMail(Mail m)
        {
            if (this.refs.mailReadPanel.Mail.MessageId == m.MessageId)
            {
                this.refs.mailReadPanel.Hide(null, false);
                GameHub.Misc.ScreenBackgroundPanel.ShowSmallCenteredPanel(false);
            }

            if (RemoveMailEvent != null)
            {
                RemoveMailEvent(m);
            }
        }

        /// <summary>
        /// Refreshes both lists whichever one is visible, so switching tabs later shows current
        /// data without another request.
        /// </summary>
        public void UpdateMails(List<Mail> inbox, List<Mail> outbox)
        {
            this.Inbox.UpdateListOfSlots(inbox, false, true);
            this.Outbox.UpdateListOfSlots(outbox, false, true);
        }

        /// <summary>
        /// The outbox hides with its animation before the inbox shows and is filled.
        /// </summary>
        public void ShowInbox(List<Mail> mails)
        {
            this.Outbox.Hide();
            this.Inbox.Show();
            this.Inbox.UpdateListOfSlots(mails, false, true);
        }

        public void ShowOutbox(List<Mail> mails)
        {
            this.Inbox.Hide();
            this.Outbox.Show();
            this.Outbox.UpdateListOfSlots(mails, false, true);
        }

        /// <summary>
        /// MailReadEvent is raised first, so listeners can, for example, mark the mail read. The
        /// compose panel and friend picker are then closed before the read panel is shown and
        /// filled.
        /// </summary>
        private void ShowEmail(Mail m)
        {
            if (this.MailReadEvent != null)
            {
                this.MailReadEvent(m);
            }

            this.refs.mailSendButton.interactable = true;
            this.refs.mailPanel.Hide();
            this.refs.selectPlayerPanel.Hide();
            this.refs.mailReadPanel.Show();
            this.refs.mailReadPanel.Setup(m);
        }

        private void OnMailReadCancelled()
        {
            this.refs.mailReadPanel.Hide(null, false);
        }

        /// <summary>
        /// Toggles report both turning on and turning off. Only the true value raises the event, so
        /// a toggle turning off does nothing here.
        /// </summary>
        private void OnInboxButtonClicked(bool toggled)
        {
            if(toggled == true)
                TrySend(this.InboxButtonClickedEvent);
        }

        private void OnOutboxButtonClicked(bool toggled)
        {
            if(toggled == true)
                TrySend(this.OutboxButtonClickedEvent);
        }

        private void OnMailWriteCancelled()
        {
            this.refs.mailSendButton.interactable = true;
        }

        private void OnSendMailButtonClicked()
        {
			//regardless of where we go, closes the mailRead panel
	        this.refs.mailReadPanel.Hide(null, false);
            this.refs.mailPanel.Hide();
            TrySend(this.ToSendMailPanelButtonClickedEvent);
        }

        public void ClearMailPanel()
        {
            this.refs.mailPanel.ClearMailPanel();
        }

        /// <summary>
        /// Restores the send button and closes the compose panel before passing subject, text and
        /// recipients to SendMailClickEvent.
        /// </summary>
        private void OnSendMail(string subject, string message, List<PlayerDetails> details)
        {
            this.refs.mailSendButton.interactable = true;
            this.refs.mailPanel.Hide();

            if (SendMailClickEvent != null)
            {
                SendMailClickEvent(subject, message, details);
            }
        }

        /// <summary>
        /// Treats the sender field as a player id and looks it up in the local player's friend
        /// list. The resulting one-entry list opens the compose panel with that recipient already
        /// filled in.
        /// </summary>
        private void OnReplyMail(Mail mail)
        {
            //regardless of where we go, closes the mailRead panel
	        this.refs.mailReadPanel.Hide(null, false);

            string name = mail.From;
            PlayerDetails details = CommonNetworking.Instance.LocalPlayer.Friends.GetFriendWithId(name);

            List<PlayerDetails> playerDetailsList = new List<PlayerDetails>() { details };

            this.refs.mailPanel.Show(playerDetailsList);
        }

        /// <summary>
        /// The send button stays disabled until the player picks friends or cancels. The picker
        /// list is refilled with the given players each time.
        /// </summary>
        public void SwitchToSelectFriends(List<PlayerDetails> players)
        {
            //regardless of where we go, closes the mailRead panel
	        this.refs.mailReadPanel.Hide(null, false);

            this.refs.mailSendButton.interactable = false;
            this.refs.selectPlayerPanel.Show();
            this.refs.selectPlayerPanel.UpdateListOfSlots(players, false, true);
        }

        /// <summary>
        /// Reads the selection before the panel is hidden again on its next Show, so the compose
        /// panel gets the players picked just now.
        /// </summary>
        private void OnPlayersSelected()
        {
            this.refs.selectPlayerPanel.Hide();
            this.refs.mailPanel.Show(this.refs.selectPlayerPanel.SelectedPlayers);
        }

        private void OnSelectionCancelled()
        {
            this.refs.mailSendButton.interactable = true;
        }
    }
}
