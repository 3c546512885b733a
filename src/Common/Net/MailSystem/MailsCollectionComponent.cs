/*
 * Keeps the signed-in user's mail collection in memory. On the first credentials login it loads a
 * locally saved collection, or starts an empty one, and then asks the server for mails after the
 * stored MessageCountIndex. Server lists, live friend messages and sent mails are all merged
 * through AddMail, which drops duplicate MessageIds. IncomingMailEvent is raised when a live
 * message arrives or when a fetch adds anything new. The collection is saved on logout and when
 * the component is disabled, and only for credentials logins. Mails stays null until the first
 * login, so methods that touch it directly depend on that login having happened.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Common.Net.MailSystem
{
    public class MailsCollectionComponent : MonoBehaviour
    {
        public event Action IncomingMailEvent;

        public MailsCollection Mails { get; private set; }

        /// <summary>
        /// Makes sure loading happens once per login, and is reset on logout.
        /// </summary>
        private bool wasAuthenticated;

        private void Start()
        {
            CommonNetworking.Instance.Authentication.OnBeforeLogout += OnBeforeLogoutEvent;
            CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticated;
            CommonNetworking.Instance.GameSparksListener.FriendMessageReceivedEvent += OnFriendMessageReceived;
        }

        public void UpdateNewestMails()
        {
            // Asks only for mails past the stored index, and OnMailsLoaded stores the new index
            // the server returns.
            long latestIndex = Mails.MessageCountIndex;
            CommonNetworking.Instance.GameSparksSender.SendGetListOfLatestMails(latestIndex, OnMailsLoaded);
        }

        private void OnFriendMessageReceived(Mail mail)
        {
            AddMail(mail);

            if (IncomingMailEvent != null)
            {
                IncomingMailEvent();
            }
        }

        /// <summary>
        /// Adds newMail only if no stored mail has the same MessageId. It returns true when the
        /// mail was added, and false for a duplicate, which leaves the stored copy in place.
        /// </summary>
        private bool AddMail(Mail newMail)
        {
            var mail = Mails.MailList.Find(delegate (Mail m)
            {
                return m.MessageId == newMail.MessageId;
            });

            if (mail == null)
            {
                Mails.MailList.Add(newMail);
            }
            return (mail == null);
        }

        public void RemoveMail(Mail mail)
        {
            RemoveMail(mail.MessageId);
        }

        public void RemoveMail(string messageId)
        {
            // Removal is requested on the server, and then every local mail with that id is
            // dropped.
            CommonNetworking.Instance.GameSparksSender.SendRemoveMail(messageId);
            Mails.MailList.RemoveAll(delegate (Mail m)
            {
                return m.MessageId == messageId;
            });
        }

        public List<Mail> GetInbox()
        {
            if (Mails == null || Mails.MailList == null)
            {
                return new List<Mail>();
            }

            // FindAll returns a new list, so callers can change it without touching the
            // collection.
            var retMails = Mails.MailList.FindAll(delegate (Mail mail)
            {
                return mail.Type == MailType.INCOMING;
            });
            return retMails;
        }

        public List<Mail> GetUnreadInbox()
        {
            var retMails = GetInbox();

            retMails = retMails.FindAll(delegate (Mail mail)
            {
                return !mail.AlreadyRead;
            });
            return retMails;
        }

        public List<Mail> GetOutbox()
        {
            if (Mails == null || Mails.MailList == null)
            {
                return new List<Mail>();
            }

            var retMails = Mails.MailList.FindAll(delegate (Mail mail)
            {
                return mail.Type == MailType.OUTGOING;
            });
            return retMails;
        }

        public void SendMail(string subject, string message, List<PlayerDetails> toDetails)
        {
            List<string> toPlayerIds = new List<string>();
            foreach (var toDetail in toDetails)
            {
                toPlayerIds.Add(toDetail.Id);
            }

            long dateStamp = Mail.GetDateNow();
            CommonNetworking.Instance.GameSparksSender.SendMailToFriend(toPlayerIds, subject, message, dateStamp);

            string fromId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
            // The local id is built from the date binary, so AddMail drops a second mail that
            // carries the same stamp.
            string msgId = "outgoing_" + dateStamp;

            var outgoingMail = new Mail(subject, message, msgId, fromId, MailType.OUTGOING, dateStamp, true);
            outgoingMail.ToPlayers = toPlayerIds;
            AddMail(outgoingMail);
        }

        public void SaveUsersMailCollection()
        {
            if (Mails != null)
            {
                // Only credentials logins are persisted.
                if (CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials)
                {
                    string userId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
                    MailsCollectionSerializer.SaveMailsCollection(userId, Mails);
                }
            }
        }

        /// <summary>
        /// Is called once at the first authentication of the user.
        /// </summary>
        private void OnAuthenticated()
        {
            // Either branch ends in UpdateNewestMails. The local-load path reaches it through the
            // OnLocalMailsLoaded callback.
            if (!wasAuthenticated && CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials)
            {
                wasAuthenticated = true;
                string userId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
                if (MailsCollectionSerializer.LocalMailsCollectionExists(userId))
                {
                    MailsCollectionSerializer.LoadMailsCollection(userId, OnLocalMailsLoaded);
                }
                else
                {
                    Mails = MailsCollection.CreateEmpty();
                    UpdateNewestMails();
                }
            }
        }

        private void OnBeforeLogoutEvent()
        {
            // Saved before the reset below, so the outgoing user's mails are written under their
            // own id.
            SaveUsersMailCollection();
            wasAuthenticated = false;

            // change users
            Mails = MailsCollection.CreateEmpty();
        }

        private void OnDisable()
        {
            SaveUsersMailCollection();
        }

        private void OnLocalMailsLoaded(MailsCollection c)
        {
            Mails = c;
            UpdateNewestMails();
        }

        private void OnMailsLoaded(long newIndex, List<Mail> list)
        {
            // The index is stored before merging so the next fetch starts after this batch.
            Mails.MessageCountIndex = newIndex;
            bool newMails = false;
            foreach (var mail in list)
            {
                // The OR-assignment keeps the flag set once any mail is new, so the event fires at
                // most once per batch.
                newMails |= AddMail(mail);
                // Folds the single To into ToPlayers. With To "p2", a null list becomes ["p2"] and
                // ["p1"] becomes ["p1","p2"]. A list that already has "p2", such as ["p2","p3"],
                // takes the else branch and becomes just ["p2"].
                if (!string.IsNullOrEmpty(mail.To))
                {
                    if (mail.ToPlayers != null && !mail.ToPlayers.Contains(mail.To))
                    {
                        mail.ToPlayers.Add(mail.To);
                    }
                    else
                    {
                        mail.ToPlayers = new List<string>() { mail.To };
                    }
                }
            }

            if (newMails && IncomingMailEvent != null)
            {
                IncomingMailEvent();
            }
        }

        /// <summary>
        /// Invokes action only when it is non-null.
        /// </summary>
        private void TryCall(Action action)
        {
            if (action != null)
            {
                action();
            }
        }
    }
}
