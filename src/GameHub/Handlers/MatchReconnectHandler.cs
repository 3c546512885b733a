/*
 * Looks for a running challenge that the local player can rejoin and offers to reconnect to it.
 * Start, authentication changes and scene changes all lead to OnAuthenticated. Once the player is
 * logged in with an id, it asks the server for running challenges. CheckChallenges takes the first
 * challenge the player was not kicked from, stores it as the running game and shows the dialog.
 * The wasShown flag keeps the dialog from reappearing until a logout or an overlay queue clear
 * resets it. Accepting fetches the list again before reconnecting, so a challenge that has gone
 * away yields a kicked error instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.Globalization;

using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Utilities;

using GameHub.Controllers;

using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameHub.Handlers
{
    public class MatchReconnectHandler : MonoBehaviour
    {
        private bool wasShown = false;

        public MatchReconnectHandler() { }

        /// <summary>
        /// Static handle assigned in Start, giving access to ReloadScene without a scene reference.
        /// </summary>
        public static MatchReconnectHandler Instance = null;

        private void Start()
        {
            Instance = this;
            CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticated;
            CommonNetworking.Instance.Authentication.OnBeforeLogout += ResetWasShownFlag;
            Game.Instance.sceneTransition.SceneHasChanged += HandleSceneHasChanged;
            OverlayGenerator.Instance.QueueClearedEvent += ResetWasShownFlag;

            // Checks immediately, so a session that was authenticated before Start is also
            // covered.
            OnAuthenticated();
        }

        private void ResetWasShownFlag()
        {
            wasShown = false;
        }

        private void OnDestroy()
        {
            if (CommonNetworking.Instance != null) {
                CommonNetworking.Instance.Authentication.AuthenticationChanged -= OnAuthenticated;
                CommonNetworking.Instance.Authentication.OnBeforeLogout -= ResetWasShownFlag;
            }

            if (Game.Instance != null) {
                Game.Instance.sceneTransition.SceneHasChanged -= HandleSceneHasChanged;
            }

            if (OverlayGenerator.Instance != null) {
                OverlayGenerator.Instance.QueueClearedEvent -= ResetWasShownFlag;
            }
        }

        private void HandleSceneHasChanged(NextScene scene)
        {
            OnAuthenticated();
        }

        private void OnAuthenticated()
        {
            // Requires that the dialog has not been shown yet, that the authentication type is not
            // NONE, and that the local player has a non-empty id; GetRunningChallenge later needs
            // that id to filter out kicked challenges.
            if (!wasShown && CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.NONE && CommonNetworking.Instance.LocalPlayer.Details != null && !string.IsNullOrEmpty(CommonNetworking.Instance.LocalPlayer.Details.Id)) {
                CommonNetworking.Instance.GameSparksSender.SendGetListOfRunningChallenges(CheckChallenges);
            }
        }

        private void CheckChallenges(List<ListChallengeResponse._Challenge> openChallenges)
        {
            ListChallengeResponse._Challenge challenge = GetRunningChallenge(openChallenges);
            if (challenge != null) {
                GSData data = challenge.BaseData;
                // The game is stored before the dialog opens; the reconnect path stores it again
                // from a fresh list.
                CommonNetworking.Instance.MatchConnecting.SetRunningGame(data, "gameInfo");
                ShowOpenChallengeDialogue();
            }
        }

        private ListChallengeResponse._Challenge GetRunningChallenge(List<ListChallengeResponse._Challenge> openChallenges)
        {
            // Returns the first challenge that either has no kickedUserIds list in its script data
            // or has a list without the local id. For example, with kicked list [A, B], local id C
            // qualifies and local id A is skipped. Returns null when no challenge qualifies.
            foreach (ListChallengeResponse._Challenge c in openChallenges) {
                if (c.ScriptData.ContainsKey("kickedUserIds")) {
                    string id = CommonNetworking.Instance.LocalPlayer.Details.Id;
                    var kickedUserIDs = c.ScriptData.GetStringList("kickedUserIds");
                    if (kickedUserIDs.Contains(id)) {
                        continue;
                    }
                }
                return c;
            }
            return null;
        }

        private void ShowOpenChallengeDialogue()
        {
            LString headerLoc = new LString("match_open_challenge_found_header");
            LString msgTextLoc = new LString("match_open_challenge_found_text");
            OverlaySetup setup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, msgTextLoc, headerLoc, OnOkClicked, OnCancelClicked);
            setup.ButtonNaming = ButtonNaming.YES_NO;
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup, false);
            // Set after enqueueing, so later triggers do not queue a second copy while this one
            // waits or shows.
            wasShown = true;
        }

        private void FinishDialogue()
        {
            OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, null);
        }

        private void OnCancelClicked()
        {
            CommonNetworking.Instance.MatchConnecting.CancelMatch();
            FinishDialogue();
        }

        /// <summary>
        /// Hides the dialog and queries the server again rather than reusing the stored challenge,
        /// so the reconnect works from the server's current list.
        /// </summary>
        private void OnOkClicked()
        {
            FinishDialogue();
            CommonNetworking.Instance.GameSparksSender.SendGetListOfRunningChallenges(ReCheckIfChallengeStillAvailable);            
        }

        /// <summary>
        /// Runs the same re-check and reconnect as accepting the dialog, but without showing it.
        /// </summary>
        public void ReloadScene() {
            CommonNetworking.Instance.GameSparksSender.SendGetListOfRunningChallenges(ReCheckIfChallengeStillAvailable);
        }

        private void ReCheckIfChallengeStillAvailable(List<ListChallengeResponse._Challenge> openChallenges)
        {
            ListChallengeResponse._Challenge challenge = GetRunningChallenge(openChallenges);
            if (challenge != null) {
                GSData data = challenge.BaseData;
                CommonNetworking.Instance.MatchConnecting.SetRunningGame(data, "gameInfo");

                // Reconnect order: call StartMatchmaking(false) on the waiting controller, rejoin
                // the real-time session from the challenge data, then notify the server that the
                // player is back.
                MonoBehaviourSingleton<WaitForMultiplayerGameController>.Instance.StartMatchmaking(false);
                CommonNetworking.Instance.MatchConnecting.TryToReconnectToRealTimeSession(data);
                CommonNetworking.Instance.GameSparksSender.SendPlayerIsBackInGame();
            }
            else {
                // When no qualifying challenge remains, it is reported as the kicked error,
                // including when the challenge simply ended.
                Error error = new Error(ErrorCode.PlayerWasKickedFromChallenge);
                var setup = OverlaySetup.CreateError(OverlayType.MAINMENU_ERROR, error, HideOverlay);
                OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup, false);
            }
        }

        private void HideOverlay() {
            OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, null);
        }
    }
}
