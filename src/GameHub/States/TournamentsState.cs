/*
 * Shows the tournament list and lets the player join or quit tournaments, or jump to a guild or a
 * player profile. The constructor hooks the main screen's tournaments button so that it enters
 * this state, and Dispose unhooks it. OpenScreen attaches the screen handlers and requests the
 * list from the server, and CloseScreen detaches those handlers. Join and quit each ask for
 * confirmation through ShowDialogue before sending the request, and the server's reply refreshes
 * the screen through SetupTournamentInfoFromResponse. The cached list is filtered by
 * OnTournamentSearched before it is shown.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Overlay = Common.Screens.Overlay;

namespace GameHub.States
{
    public class TournamentsState : BaseGameHubState<global::GameHub.Screens.TournamentsScreen>
    {
        /// <summary>
        /// Holds the last list received from the server; it starts empty, so filtering works before
        /// the first reply arrives.
        /// </summary>
        private List<TournamentInformation> listOfTournaments = new List<TournamentInformation>();

        /// <summary>
        /// The tournaments button is wired in the constructor, so clicks reach this state even
        /// while it is inactive; Dispose removes the same handler.
        /// </summary>
        public TournamentsState(string name) : base(name, "TournamentsScreen")
        {
            var mainScreen = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
            mainScreen.TournamentsClickEvent += HandleTournamentClick;
        }

        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.PlayerMain; }
        }

        public override void Dispose()
        {
            var mainScreen = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
            mainScreen.TournamentsClickEvent -= HandleTournamentClick;
        }

        private void HandleTournamentClick()
        {
            SetState(GameHubMenuStates.Tournaments);
        }
        

        protected override void OpenScreen(Action onDone = null)
        {
            screen.Show(onDone);
            screen.OnJoinTournament += OnJoinTournament;
            screen.OnQuitTournament += OnQuitTournament;
            screen.OnShowGuildEvent += OnShowGuild;
            screen.OnShowPlayerProfileEvent += OnShowPlayerProfile;

            // The request is asynchronous; when the list arrives it replaces the cached one, and a
            // null search pushes the whole list to the screen.
            CommonNetworking.Instance.GameSparksSender.SendGetListOfTournaments(tournaments =>
            {
                listOfTournaments = tournaments;
                OnTournamentSearched(null); //To properly refresh the scroll view
            });
            
        }

        protected override void CloseScreen(Action onDone = null)
        {
            screen.Hide(onDone);
            screen.OnJoinTournament -= OnJoinTournament;
            screen.OnQuitTournament -= OnQuitTournament;
            screen.OnShowGuildEvent -= OnShowGuild;
            screen.OnShowPlayerProfileEvent -= OnShowPlayerProfile;
        }

        private void OnShowPlayer(string playerId, bool toggled)
        {
        }

        private void OnShowGuild(string guildId)
        {
            CommonNetworking.Instance.GameSparksSender.SendGetGuildDetailsForId(guildId, delegate (Guild guild)
            {
                // Setting Tournaments as the guild state's last state lets back navigation from
                // the guild view return here.
                GuildState.LastState = GameHubMenuStates.Tournaments;
                GuildState.SelectedGuild = guild;
                SetState(GameHubMenuStates.Guilds);
            });
        }

        private void OnShowPlayerProfile(string playerId)
        {
            CommonNetworking.Instance.GameSparksSender.SendGetAccountDetailsForId(playerId, null, delegate(PlayerDetails player)
            {
                // A null reply leaves the user on the tournament screen.
                if (player == null)
                {
                    return;
                }
                PlayerStatisticsState.LastState = GameHubMenuStates.Tournaments;
                PlayerStatisticsState.PlayerDetails = player;
                SetState(GameHubMenuStates.PlayerStatistics);
            });
        }

        private void OnJoinTournament(TournamentInformation info)
        {
            string myId = CommonNetworking.Instance.LocalPlayer.Details.Id;
            // Completed tournaments cannot be joined, and this check runs before any dialogue
            // appears.
            if (info.TournamentState == TournamentState.COMPLETED) return;
            var tournamentId = info.Id;

            //Check if we can join this tournament
			if (!info.ParticipantIds.Contains(myId) && !info.QuitterIds.Contains(myId))
			{
				// Joining is offered only to a player who is neither a participant nor a quitter.
				// After confirmation, the ticker reports success only if the returned participant
				// list contains the local id; a null reply reports not joined.
				ShowDialogue("tournament_btn_join_tournament", "tournament_wanna_join", () =>
				{
					CommonNetworking.Instance.GameSparksSender.SendJoinTournament(tournamentId, delegate(TournamentInformation i)
					{
						SetupTournamentInfoFromResponse(i);
						if (i != null && i.ParticipantIds.Contains(myId))
						{
							TickerOverlayGenerator.Instance.ShowOverlay(new LString("tournament_header"), new LString("tournament_joined").Params(info.Name));
						}
						else
						{
							TickerOverlayGenerator.Instance.ShowOverlay(new LString("tournament_header"), new LString("tournament_not_joined").Params(info.Name));
						}
				});
			});
			}
		}

        private void SetupTournamentInfoFromResponse(TournamentInformation info)
        {
            // A null reply changes nothing; otherwise the local player's details are refreshed
            // from the server and the screen shows the returned tournament.
            if (info == null) return;

            CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer(null);
            screen.UpdateCurrentTournamentInfo(info);
        }

        private void OnQuitTournament(TournamentInformation info)
        {
            string myId = CommonNetworking.Instance.LocalPlayer.Details.Id;

            if (info.TournamentState == TournamentState.COMPLETED) return;
            var tournamentId = info.Id;

            // Quitting is offered only to a current participant who has not already quit.
            if (info.ParticipantIds.Contains(myId) && !info.QuitterIds.Contains(myId))
            {
                ShowDialogue("tournament_btn_quit_tournament", "tournament_wanna_quit", () =>
                {
                    CommonNetworking.Instance.GameSparksSender.SendQuitTournament(tournamentId, SetupTournamentInfoFromResponse);
                    // The cancellation ticker shows as soon as the request is sent, without
                    // waiting for the reply.
                    TickerOverlayGenerator.Instance.ShowOverlay(new LString("tournament_header"), new LString("tournament_cancelled").Params(info.Name));
                });
            }
        }

        private void ShowDialogue(string header, string text, System.Action onConfirm)
        {
            // Confirm and cancel both hide this state's window-layer overlays first; only confirm
            // then runs onConfirm.
            Action inviteAction = () =>
            {
                OverlayGenerator.Instance.HideOverlays(Overlay.OverlayLayer.WINDOW, this);
                onConfirm.Invoke();
            };

            Action cancelAction = () =>
            {
                OverlayGenerator.Instance.HideOverlays(Overlay.OverlayLayer.WINDOW, this);
            };

            OverlaySetup overlay = OverlaySetup.CreateSimpleWithConfirmCancel(
                OverlayType.MAINMENU, new LString(text), new LString(header), inviteAction, cancelAction);

            // The two buttons are labelled yes and no; header and text are passed in as
            // localisation keys.
            overlay.ButtonNaming = ButtonNaming.YES_NO;

            OverlayGenerator.Instance.EnqueueOverlay(Overlay.OverlayLayer.WINDOW, this, overlay);
        }

        private void OnTournamentSearched(string search)
        {
            var list = listOfTournaments;

            // A null or empty search keeps the full list. Otherwise matching ignores case on
            // either name or description, so searching Cup keeps a tournament named Winter Cup.
            if (!string.IsNullOrEmpty(search))
            {
                search = search.ToLower();
                list = list.FindAll(ti => ti.Name.ToLower().Contains(search) || ti.Description.ToLower().Contains(search));
            }

            screen.UpdateListTournaments(list);
        }
    }
}
