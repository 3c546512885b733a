/*
 * Holds the local player's details and serialized references to the per-player components: avatar
 * content, blacklist, friends, achievements, guilds and mails. Details starts empty in Awake and
 * is later updated by Authentication and AuthenticationBase through UpdatePlayerDetails.
 * DetailsChanged fires on every update, and DetailsSetupFinished fires when a new, non-empty
 * player id appears.
 */
using System;
using Common.AvatarSetup;
using Common.Net;
using Common.Net.MailSystem;
using Common.PlayerAccount.Blacklist;
using Common.Net.Friends;
using UnityEngine;

namespace Common.Net
{
    public class LocalPlayer : MonoBehaviour
    {
        public event Action DetailsChanged;

        public event Action DetailsSetupFinished;

        public AvatarContentController AvatarContent { get { return avatarContent; } }

        public BlacklistCollection Blacklist { get { return blacklist; } }

        public FriendsCollection Friends { get { return friends; } }

        public AchievementController Achievements { get { return achievements; } }

        public GuildComponent Guilds { get { return guilds; } }

        public MailsCollectionComponent Mails { get { return mails; } }

        [SerializeField]
        private AvatarContentController avatarContent;

        [SerializeField]
        private BlacklistCollection blacklist;

        [SerializeField]
        private FriendsCollection friends;

        [SerializeField]
        private AchievementController achievements;

        [SerializeField]
        private GuildComponent guilds;

        [SerializeField]
        private MailsCollectionComponent mails;

        public PlayerDetails Details { get; private set; }

        #region Life Cycle

        void Awake()
        {
            // Created in Awake so Details is non-null before any Start method reads it.
            Details = PlayerDetails.CreateEmpty();
        }

        #endregion Life Cycle

        #region Public Methods

        /// <summary>
        /// For device logins with no name, it returns the localized placeholder for the
        /// playerprofile_no_name key; otherwise Details.Name is returned as is, even if empty.
        /// </summary>
        public string GetLoggedInUserName()
        {
            if (CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Device &&
                    string.IsNullOrEmpty(Details.Name))
            {
                return (string)new UnityGameBase.Core.Globalization.LString("playerprofile_no_name");
            }
            return Details.Name;
        }

        /// <summary>
        /// Falls back to a fixed literal id when Details.Id is null or empty.
        /// </summary>
        public string LoggedInUserId { get { return string.IsNullOrEmpty(Details.Id) ? "42" : Details.Id; } }

        /// <summary>
        /// Does nothing, and never calls onDone, when the type is none or the networking layer is
        /// not connected. Otherwise onDone receives the response even on error, but details are
        /// applied only if it is neither NotLoggedIn nor a timeout.
        /// </summary>
        public void UpdateDetailsFromServer(Action<NetworkResponseBase> onDone = null)
        {
            if (CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.none) return;
            if (CommonNetworking.Instance.IsConnected == false) return;
            CommonNetworking.Instance.GameSparksSender.SendGetAccountDetails(player =>
            {
                if (!player.IsError(ErrorCode.NotLoggedIn) && !player.IsError(ErrorCode.TimeOut))
                {
                    UpdatePlayerDetails(player.PlayerDetails);
                }
                if (onDone != null)
                {
                    onDone(player);
                }
            });
        }

        /// <summary>
        /// The old id is captured before merging. New details are merged into the existing Details
        /// object through UpdateWithPlayerDetails; the argument is taken as is only when Details is
        /// null. For example, an empty id becoming "abc" raises both events, while an update that
        /// keeps "abc" raises only DetailsChanged.
        /// </summary>
        public void UpdatePlayerDetails(PlayerDetails details)
        {
            var oldId = Details != null ? Details.Id : null;
            if (Details != null)
            {
                Details.UpdateWithPlayerDetails(details);
            }
            else
            {
                Details = details;
            }
            FireLocalPlayerDetailsChanged();
            if (!string.IsNullOrEmpty(Details.Id) && Details.Id != oldId)
            {
                ThrowLocalPlayerDetailsSetupFinished();
            }
        }

        #endregion Public Methods

        #region Events

        private void ThrowLocalPlayerDetailsSetupFinished()
        {
            if (DetailsSetupFinished != null)
            {
                DetailsSetupFinished();
            }
        }

        private void FireLocalPlayerDetailsChanged()
        {
            if (DetailsChanged != null)
            {
                DetailsChanged();
            }
        }

        #endregion Events
    }
}
