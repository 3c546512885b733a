/*
 * Shows a yes/no dialog when a lobby invite arrives and acts on the player's answer. OnLobbyInvite
 * pauses matchmaking and stores the inviter and game info in fields. It then clears any open
 * window overlay before ShowInvite builds the message from those fields. The fields and the
 * isBeingInvited flag stay set until FinishDialogue's hide completes, so one invite is handled at
 * a time and later ones are dropped. Declining resumes matchmaking and declines the invite;
 * accepting switches to the invite's custom match menu once the lobby reports success.
 */
using System.Collections.Generic;

using UnityEngine;

using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.Globalization;
using GameSparks.Core;
using GameSparks.RT;

using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;

using GameHub.States;

namespace GameHub.Handlers
{
    public class MatchInvitedHandler : MonoBehaviour
    {
        /// <summary>
        /// Set when an invite is taken and cleared only in the hide callback of FinishDialogue, so
        /// invites that arrive while the dialog is still closing are ignored as well.
        /// </summary>
        private bool isBeingInvited = false;
        PlayerDetails inviter;
        MultiplayerGameInformation gameInfo;

        public MatchInvitedHandler() { }

        #region MonoBehaviour

        private void Start()
        {
            CommonNetworking.Instance.Lobby.LobbyInvite += OnLobbyInvite;
        }

        private void OnDestroy()
        {
            CommonNetworking.Instance.Lobby.LobbyInvite -= OnLobbyInvite;
        }

        #endregion

        #region LobbyInvite

        /// <summary>
        /// A second invite is dropped while one is pending; otherwise its data would overwrite the
        /// fields that the open dialog's buttons use.
        /// </summary>
        private void OnLobbyInvite(MultiplayerGameInformation gameInformation, PlayerDetails inviterDetails)
        {
            if (isBeingInvited) {
                return;
            }

            CommonNetworking.Instance.MatchConnecting.PauseMatchMaking();

            isBeingInvited = true;
            inviter = inviterDetails;
            gameInfo = gameInformation;

            // An open window overlay is hidden first, with ShowInvite as its completion callback,
            // so the invite does not stack on top of another window.
            if (OverlayGenerator.Instance.IsShowingOverlay(OverlayLayer.WINDOW)) {
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, ShowInvite);
            }
            else {
                ShowInvite();
            }
        }

        /// <summary>
        /// Returns the first expansion the set enumerates; when several are selected, which one
        /// comes first depends on HashSet ordering, which is not defined.
        /// </summary>
        private ExpansionsEnum GetExpansion()
        {
            HashSet<ExpansionsEnum>.Enumerator enumerator = gameInfo.SelectedExpansions.GetEnumerator();
            enumerator.MoveNext();
            return enumerator.Current;
        }

        private void ShowInvite()
        {
            ExpansionsEnum expansion = GetExpansion();
            string gameName = Expansions.GetLocaForExpansionsEnum(expansion);

            // Only the first enumerated scenario is named, and its id is appended to a loca key
            // prefix: scenario "x" reads key mainmenu_scenario_x.
            HashSet<string>.Enumerator enumerator = gameInfo.SelectedScenarios.GetEnumerator();
            enumerator.MoveNext();
            LString scenarioName = new LString("mainmenu_scenario_" + enumerator.Current);

            string optionsString = GetOptionsString(gameInfo);

            LString headerLoc = new LString("match_challenge_invite_header");
            string msgTextLoc = new LString("match_challenge_invite_text").Params(inviter.Name, gameName, scenarioName, optionsString);
            OverlaySetup setup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, msgTextLoc, headerLoc, OnOkClicked, OnCancelClicked);

            setup.ButtonNaming = ButtonNaming.YES_NO;
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup, false);
        }

        private void FinishDialogue()
        {
            OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, delegate
            {
                isBeingInvited = false;
            });
        }

        /// <summary>
        /// Only the decline path resumes the matchmaking paused in OnLobbyInvite; the accept path
        /// leaves it paused.
        /// </summary>
        private void OnCancelClicked()
        {
            CommonNetworking.Instance.MatchConnecting.ContinueMatchMaking();
            FinishDialogue();
            CommonNetworking.Instance.Lobby.DeclineInvite();
        }

        private void OnOkClicked()
        {
            FinishDialogue();
            // The menu state defaults to the base game custom match, and the listed expansions
            // override it; for example, an invite with CyrevioSeafarer selected leads to
            // SeafarerCustomMatch. On failure nothing more happens, because the dialog is already
            // hidden.
            CommonNetworking.Instance.Lobby.AcceptInvite(delegate(bool success)
            {
                if (success) {
                    ExpansionsEnum expansion = GetExpansion();
                    GameHubMenuStates state = GameHubMenuStates.CyrevioCustomMatch;
                    if (expansion == ExpansionsEnum.CyrevioCitiesAndKnights) {
                        state = GameHubMenuStates.CakCustomMatch;
                    }
                    else if (expansion == ExpansionsEnum.CyrevioSeafarer) {
                        state = GameHubMenuStates.SeafarerCustomMatch;
                    }
                    else if (expansion == ExpansionsEnum.RivalsBaseGame) {
                        state = GameHubMenuStates.RivalsCustomMatch;
                    }
                    (Game.Instance as GameRoot).SetActiveMenuState(state.ToString());
                }
            });
        }

        /// <summary>
        /// Joins the names of enabled options with ", " and adds no trailing separator. With dice
        /// mode and shuffle map on, the result is "&lt;dice&gt;, &lt;map&gt;"; with nothing on, it
        /// is "-".
        /// </summary>
        private string GetOptionsString(MultiplayerGameInformation gi)
        {
            string optionsString = string.Empty;
            List<string> options = new List<string>();

            if (gi.DiceMode) {
                options.Add(new LString("custom_match_dice_mode_short"));
            }
            if (gi.FriendlyRobber) {
                options.Add(new LString("custom_match_friendly_robber"));
            }
            if (gi.UseShuffleMap) {
                options.Add(new LString("cyrevio_scenario_randommap_header"));
            }

            if (options.Count > 0) {
                int cnt = options.Count;
                for (int i = 0; i < cnt; i++) {
                    optionsString = optionsString + options[i];
                    if (i < cnt - 1) {
                        optionsString += ", ";
                    }
                }
            }
            else {
                optionsString = "-";
            }

            return optionsString;
        }
        #endregion
    }
}
