/*
 * Tracks which login method is active and whether the player counts as authenticated, and drives
 * logins by device or credentials, logout, and terms-acceptance state against GameSparks. Start
 * subscribes to GameSparks and listener events, then waits until avatar content items are loaded
 * before it restores a saved login from disk or falls back to a device login. Each login builds an
 * AuthenticationBase subclass whose callback passes through OnAuthorized; on success that object
 * becomes currentAuth, is saved, and TOS/AGB flags are fetched before the caller's callback runs.
 * The maintenance, admin and blocked flags gate IsAuthenticated and the password methods, and
 * setting any of them forces a logout. Other code follows the state through the
 * AuthenticationChanged, OnBeforeLogout and ForceLogout events.
 */
using System;
using Common.Net;
using Common.Net.Friends;
using UnityEngine;

namespace Common.Net
{
    public class Authentication : MonoBehaviour
    {
        /// <summary>
        /// Raised by TerminateSession just before Logout runs, so handlers run while the player's
        /// details are still loaded.
        /// </summary>
        public event Action ForceLogout;

        /// <summary>
        /// Raised first thing in Logout, before the player details are cleared and the saved login
        /// file is deleted.
        /// </summary>
        public event Action OnBeforeLogout;

        /// <summary>
        /// Raised when GameSparks reports authentication, once both TOS and AGB responses arrive,
        /// after a saved login is restored, and after a logout.
        /// </summary>
        public event Action AuthenticationChanged;

        public LocalPlayer LocalPlayer { get { return localPlayer; } }

        /// <summary>
        /// AuthenticationNone does not override AuthType, so the logged-out state reports invalid,
        /// the same as a null currentAuth before Start runs.
        /// </summary>
        public AuthenticationType AuthType
        {
            get
            {
                return currentAuth != null ?
                    currentAuth.AuthType :
                    AuthenticationType.invalid;
            }
        }

        /// <summary>
        /// False whenever any of the three admin flags is set, even if GameSparks still holds an
        /// authenticated session.
        /// </summary>
        public bool IsAuthenticated
        {
            get
            {
                return
                    !accountBlocked &&
                    !maintenanceActive &&
                    !adminModeActive &&
                    GameSparks.Core.GS.Authenticated;
            }
        }

        /// <summary>
        /// Set by UpdateTOSAndAGB and cleared locally by MarkTOSSeen before the server answers.
        /// </summary>
        public bool MustSeeTOS { get; private set; }

        public bool MustSeeAGB { get; private set; }

        /// <summary>
        /// Copied from server detail responses; reset by Logout and by a successful register-code
        /// request.
        /// </summary>
        public bool NeedsEmailVerification { get; private set; }

        /// <summary>
        /// False right after a login is restored from disk; set true once SetupPlayer gets a
        /// response that is neither NotLoggedIn nor a timeout.
        /// </summary>
        public bool IsOnline { get; private set; }

        [SerializeField]
        private LocalPlayer localPlayer;
        /// <summary>
        /// Set false when a TOS/AGB refresh starts and true once both answers are in; nothing in
        /// this class reads it.
        /// </summary>
        private bool isAGBAndTOSDownloadComplete = false;
        /// <summary>
        /// The active login strategy; replaced only after a successful login, on a failed one, on
        /// logout, or when a saved login is restored.
        /// </summary>
        private AuthenticationBase currentAuth;

        #region Admin Mode

        /// <summary>
        /// Each admin flag is set by its Trigger method or listener event and cleared only by its
        /// matching Disable/Reset method.
        /// </summary>
        private bool maintenanceActive = false;
        private bool adminModeActive = false;
        private bool accountBlocked = false;

        #endregion Admin Mode

        #region UnityEvents

        void Start()
        {
            // Set before anything else so currentAuth is never null once Start has run.
            currentAuth = new AuthenticationNone();
            GameSparks.Core.GS.GameSparksAuthenticated += OnGameSparksAuthenticated;
            CommonNetworking.Instance.GameSparksListener.MaintenanceModeActivated += HandleMaintenanceModeActivated;
            CommonNetworking.Instance.GameSparksListener.SessionTerminatedEvent += TerminateSession;
            // If avatar items are not loaded yet, the restore waits for the item-loaded event; the
            // handler unsubscribes itself once it proceeds.
            if (CommonNetworking.Instance.LocalPlayer.AvatarContent.AreItemsLoaded)
            {
                OnAvatarContentLoaded();
            }
            else
            {
                CommonNetworking.Instance.LocalPlayer.AvatarContent.OnItemLoaded += OnAvatarContentLoaded;
            }
        }
        #endregion UnityEvents

        #region Unity Life Cycle

        private void OnDestroy()
        {
            GameSparks.Core.GS.GameSparksAuthenticated -= OnGameSparksAuthenticated;
            // Skips unsubscribing from the networking objects when CommonNetworking.Instance is
            // null.
            if (CommonNetworking.Instance != null)
            {
                CommonNetworking.Instance.GameSparksListener.MaintenanceModeActivated -= HandleMaintenanceModeActivated;
                CommonNetworking.Instance.GameSparksListener.SessionTerminatedEvent -= TerminateSession;
            }
            if (CommonNetworking.Instance != null && CommonNetworking.Instance.LocalPlayer.AvatarContent != null)
            {
                CommonNetworking.Instance.LocalPlayer.AvatarContent.OnItemLoaded -= OnAvatarContentLoaded;
            }
        }

        #endregion Unity Life Cycle

        #region Authentication helper

        /// <summary>
        /// Flags are checked in the order maintenance, admin, blocked; the first one set is
        /// reported synchronously through the callback and no request is sent.
        /// </summary>
        public void SendPasswordResetCode(string email, Action<ErrorCode> onReset)
        {
            if (maintenanceActive)
            {
                onReset(ErrorCode.MaintainanceModeActive);
            }
            else if (adminModeActive)
            {
                onReset(ErrorCode.AdminModeActive);
            }
            else if (accountBlocked)
            {
                onReset(ErrorCode.PlayerIsBlocked);
            }
            else
            {
                CommonNetworking.Instance.GameSparksSender.SendPasswordResetCode(email, onReset);
            }

        }

        /// <summary>
        /// Same flag gating as the reset code; the request goes through an AuthenticationNone
        /// object and currentAuth is never replaced here.
        /// </summary>
        public void SendNewPassword(string email, string code, string password, Action<ErrorCode> onFinished)
        {
            if (maintenanceActive)
            {
                onFinished(ErrorCode.MaintainanceModeActive);
            }
            else if (adminModeActive)
            {
                onFinished(ErrorCode.AdminModeActive);
            }
            else if (accountBlocked)
            {
                onFinished(ErrorCode.PlayerIsBlocked);
            }
            else
            {
                AuthenticationNone castAuth = currentAuth as AuthenticationNone;
                if (AuthType == AuthenticationType.none && castAuth != null)
                {
                    castAuth.SendNewPassword(email, code, password, onFinished);
                }
                else
                {
                    // A throwaway AuthenticationNone is used when the check above fails, which
                    // leaves any logged-in strategy untouched.
                    new AuthenticationNone().SendNewPassword(email, code, password, onFinished);
                }
            }
        }

        public void RegisterWithCredentials(string email, string password, string username, Action<PlayerDetailsResponse> onDone)
        {
            // The new strategy is kept local until OnAuthorized confirms success; on failure
            // currentAuth becomes AuthenticationNone.
            var auth = new AuthenticationCredentials(email);
            auth.Register(email, password, username, (detailsResponse) => OnAuthorized(onDone, detailsResponse, auth));
        }

        public void ResendRegisterCode(string email, Action<NetworkResponse> onFinished)
        {
            // Both code requests go through OnCodeActivated, which on success clears
            // NeedsEmailVerification and refreshes TOS/AGB with no details, so both flags end up
            // true.
            CommonNetworking.Instance.GameSparksSender.ResendRegisterCode(email, (resp) => { OnCodeActivated(onFinished, resp); });
        }

        public void SendRegisterCode(string email, string code, Action<NetworkResponse> onFinished)
        {
            CommonNetworking.Instance.GameSparksSender.SendRegisterCode(email, code, (resp) => { OnCodeActivated(onFinished, resp); });
        }

        public void LoginWithCredentials(string email, string password, Action<PlayerDetailsResponse> onDone)
        {
            var auth = new AuthenticationCredentials(email);
            auth.Login(email, password, (detailsResponse) => OnAuthorized(onDone, detailsResponse, auth));
        }

        /// <summary>
        /// Called with no callback at startup when no saved login file exists.
        /// </summary>
        public void LoginWithDevice(Action<PlayerDetailsResponse> onDone = null)
        {
            var auth = new AuthenticationDevice();
            auth.Login((detailsResponse) => OnAuthorized(onDone, detailsResponse, auth));
        }

        /// <summary>
        /// Order matters: listeners are told first, then details are cleared, the saved file
        /// deleted and GameSparks reset, and only then is a fresh device connection set up through
        /// AuthenticationNone.
        /// </summary>
        public void Logout(Action<PlayerDetailsResponse> onDone = null)
        {
            SendOnBeforeLogout();
            this.LocalPlayer.UpdatePlayerDetails(PlayerDetails.CreateEmpty());
            NeedsEmailVerification = false;
            CyrevioUniverseGameOptions gameOptions = UnityGameBase.Game.Instance.gameOptions as CyrevioUniverseGameOptions;
            if (gameOptions != null)
            {
                gameOptions.EnableFreematch = false;
            }
            AuthenticationDetailsSerializer.DeleteCurrentAuthentication();
            GameSparks.Core.GS.Reset();
            currentAuth = new AuthenticationNone();
            (currentAuth as AuthenticationNone).SetupConnection(onDone);
            // The changed event is handed to ThreadingBridge.Dispatch instead of being raised
            // inline.
            UnityGameBase.Core.Utils.ThreadingBridge.Dispatch(() => { SendAuthenticationChangedEvent(); });
        }

        private void OnCodeActivated(Action<NetworkResponse> onFinished, NetworkResponse resp)
        {
            if (resp.HasError() == false)
            {
                NeedsEmailVerification = false;
                // The caller's callback is delayed until both TOS and AGB answers have arrived.
                UpdateTOSAndAGB(null, () => TrySend(onFinished, resp));
            }
            else
            {
                TrySend(onFinished, resp);
            }
        }

        /// <summary>
        /// Success needs non-null details without error and a strategy whose type is not none. By
        /// the time this runs, AuthenticationBase has already written the server details into
        /// LocalPlayer, so LocalPlayer.Details is what gets saved. On success the caller hears back
        /// only after the TOS/AGB refresh; on failure at once, possibly with null details.
        /// </summary>
        private void OnAuthorized(Action<PlayerDetailsResponse> action, PlayerDetailsResponse details, AuthenticationBase authorization)
        {
            if (details != null && details.HasError() == false && authorization.AuthType != AuthenticationType.none)
            {
                this.currentAuth = authorization;
                NeedsEmailVerification = details.NeedsEmailVerification;
                var authDetails = new AuthenticationDetails(AuthType, this.LocalPlayer.Details);
                AuthenticationDetailsSerializer.SaveAuthenticationDetails(authDetails, null);
                if (AuthType != AuthenticationType.none)
                {
                    UpdateTOSAndAGB(details, () => TrySend(action, details));
                }
            }
            else
            {
                this.currentAuth = new AuthenticationNone();
                TrySend(action, details);
            }
        }

        /// <summary>
        /// Invokes the callback only if one was supplied; the overload below does the same for
        /// player-detail responses.
        /// </summary>
        private void TrySend(Action<NetworkResponse> action, NetworkResponse details)
        {
            if (action != null)
            {
                action(details);
            }
        }

        private void TrySend(Action<PlayerDetailsResponse> action, PlayerDetailsResponse details)
        {
            if (action != null)
            {
                action(details);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The user id is ignored; only the changed event is raised.
        /// </summary>
        private void OnGameSparksAuthenticated(string userId)
        {
            this.SendAuthenticationChangedEvent();
        }

        /// <summary>
        /// Reached from the session-terminated listener event and from each admin trigger method.
        /// </summary>
        private void TerminateSession()
        {
            if (ForceLogout != null)
            {
                ForceLogout();
            }
            this.Logout();
        }

        private void SendOnBeforeLogout()
        {
            if (OnBeforeLogout != null)
            {
                OnBeforeLogout();
            }
        }

        private void SendAuthenticationChangedEvent()
        {
            if (AuthenticationChanged != null)
            {
                AuthenticationChanged();
            }
        }

        private void OnAvatarContentLoaded()
        {
            // Both guards return early; the retry comes from a later item-loaded event only if the
            // handler is still subscribed.
            if (!CommonNetworking.Instance.LocalPlayer.AvatarContent.AreItemsLoaded) return;
            if (GameSparks.Core.GS.Instance == null) return;
            CommonNetworking.Instance.LocalPlayer.AvatarContent.OnItemLoaded -= OnAvatarContentLoaded;
            // The existence check ensures the load callback runs, since LoadAuthenticationDetails
            // never calls back when the file is missing.
            if (AuthenticationDetailsSerializer.LocalAuthenticationExists())
            {
                AuthenticationDetailsSerializer.LoadAuthenticationDetails((authDetails) =>
                {
                    // The saved details are shown right away in offline mode, then confirmed
                    // against the server through SetupPlayer.
                    this.LocalPlayer.UpdatePlayerDetails(authDetails.Details);
                    this.IsOnline = false;
                    this.currentAuth = authDetails.CreateAuthenticationBase();
                    this.SendAuthenticationChangedEvent();
                    CommonNetworking.Instance.GameSparksSender.SendGetAccountDetails((resp) => { this.SetupPlayer(resp); });
                });
            }
            else
            {
                this.LoginWithDevice();
            }
        }

        /// <summary>
        /// NotLoggedIn or missing PlayerDetails logs out; this test runs first, so a timed-out
        /// response with null details also logs out. A timeout with details leaves the restored
        /// offline state as it is. Any other response marks the player online, applies the details,
        /// and then either refreshes TOS/AGB and re-saves or deletes the saved file, depending on
        /// the type.
        /// </summary>
        private void SetupPlayer(PlayerDetailsResponse details, Action<NetworkResponseBase> onSetupDone = null)
        {
            if (details.IsError(ErrorCode.NotLoggedIn) || details.PlayerDetails == null)
            {
                this.Logout();
            }
            else if (!details.IsError(ErrorCode.TimeOut))
            {
                this.IsOnline = true;
                this.LocalPlayer.UpdatePlayerDetails(details.PlayerDetails);
                if (AuthType != AuthenticationType.none)
                {
                    this.UpdateTOSAndAGB(details, () => { if (onSetupDone != null) onSetupDone(details); });
                    var authDetails = new AuthenticationDetails(AuthType, this.LocalPlayer.Details);
                    AuthenticationDetailsSerializer.SaveAuthenticationDetails(authDetails, null);
                    this.NeedsEmailVerification = details.NeedsEmailVerification;
                }
                else
                {
                    AuthenticationDetailsSerializer.DeleteCurrentAuthentication();
                }
            }
        }

        /// <summary>
        /// TOS is requested first and AGB only inside its callback. With null details both flags
        /// are forced true; otherwise each response's MustSee compares against the last seen
        /// version in the details. The changed event and onDone fire only after the AGB answer
        /// arrives.
        /// </summary>
        public void UpdateTOSAndAGB(PlayerDetailsResponse details = null, Action onDone = null)
        {
            isAGBAndTOSDownloadComplete = false;
            CommonNetworking.Instance.GameSparksSender.SendGetTOS(tosresponse =>
            {
                if (details == null)
                {
                    this.MustSeeTOS = true;
                }
                else
                {
                    this.MustSeeTOS = tosresponse.MustSee(details.LastSeenTOS);
                }
                CommonNetworking.Instance.GameSparksSender.SendGetAGB(agbresponse =>
                {
                    if (details == null)
                    {
                        this.MustSeeAGB = true;
                    }
                    else
                    {
                        this.MustSeeAGB = agbresponse.MustSee(details.LastSeenAGB);
                    }
                    this.isAGBAndTOSDownloadComplete = true;
                    this.SendAuthenticationChangedEvent();
                    if (onDone != null)
                    {
                        onDone();
                    }
                });
            });
        }

        public void MarkAGBSeen(Action<NetworkResponse> onDone)
        {
            // The flag is cleared before the request, and the response does not set it back.
            this.MustSeeAGB = false;
            CommonNetworking.Instance.GameSparksSender.SendAcceptAGB(onDone);
        }

        public void MarkTOSSeen(Action<NetworkResponse> onDone)
        {
            this.MustSeeTOS = false;
            CommonNetworking.Instance.GameSparksSender.SendAcceptTOS(onDone);
        }

        #endregion Private methods

        #region Admin Mode

        /// <summary>
        /// Same effect as the listener's maintenance event: set the flag, then force a logout.
        /// </summary>
        public void TriggerMaintenance()
        {
            maintenanceActive = true;
            TerminateSession();
        }

        private void HandleMaintenanceModeActivated()
        {
            maintenanceActive = true;
            TerminateSession();
        }

        public void DisableMaintenance()
        {
            // Clearing a flag does not log back in; a new login call is needed.
            maintenanceActive = false;
        }

        public void TriggerAdmin()
        {
            adminModeActive = true;
            TerminateSession();
        }

        public void DisableAdminMode()
        {
            adminModeActive = false;
        }

        public void TriggerAccountBlocked()
        {
            accountBlocked = true;
            TerminateSession();
        }

        public void ResetAccountBlocked()
        {
            accountBlocked = false;
        }
        #endregion Admin Mode
    }
}
