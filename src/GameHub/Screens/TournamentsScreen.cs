/*
 * Runs the tournaments screen by coordinating three panels found through TournamentsReferences:
 * the list, a details panel and a rank list. Selecting a list entry opens the details, the details
 * can swap to the rank list and back, and cancelling returns the desktop layout to the games
 * panel. Guild and player-profile requests from the details and the rank list are raised again as
 * this screen's own events. Show must run before Hide or any update, since only Show assigns
 * tourRefs.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Net;
using GameHub.Misc;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
    /// <summary>
    /// Tournaments screen.
    /// </summary>
    public class TournamentsScreen : BaseMainMenuScreen
    {
        /// <summary>
        /// The tournament references object.
        /// </summary>
        private TournamentsReferences tourRefs;

        /// <summary>
        /// Occurs when on join tournament.
        /// </summary>
        public event Action<TournamentInformation> OnJoinTournament;

        /// <summary>
        /// Occurs when on quit tournament.
        /// </summary>
        public event Action<TournamentInformation> OnQuitTournament;

        public event Action<string> OnShowGuildEvent;
        public event Action<string> OnShowPlayerProfileEvent;

        /// <summary>
        /// Gets the info model.
        /// </summary>
        /// <value>The info.</value>
        public TournamentInformation Info { get; private set; }

        /// <summary>
        /// Show the specified onDone.
        /// </summary>
        /// <param name="onDone">On done.</param>
        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            // The references are fetched on every Show, after base.Show, from the children of
            // screenInstance.
            tourRefs = screenInstance.GetComponentInChildren<TournamentsReferences>();

            tourRefs.tournamentListPanel.Show(null);
            tourRefs.tournamentListPanel.TournamentSelectEvent += OnTournamentClicked;
            tourRefs.tournamentListPanel.TournamentSelectCancelledEvent += OnTournamentCancelled;

            // The details and the rank list start hidden, so only the list is visible until a
            // tournament is chosen.
            tourRefs.detailsPanel.Hide(null, false);
            tourRefs.detailsPanel.OnCancelledEvent += OnDetailsCancelled;
            tourRefs.detailsPanel.ShowRanklistEvent += OnShowRanklist;
            tourRefs.detailsPanel.ShowGuildContextEvent += OnShowGuild;
            tourRefs.detailsPanel.ShowPlayerProfileContextEvent += OnShowPlayerProfile;

            tourRefs.ranklistPanel.Hide(null, false);
            tourRefs.ranklistPanel.OnCancelledEvent += OnRanklistCancelled;
            tourRefs.ranklistPanel.ShowGuildContextEvent += OnShowGuild;
            tourRefs.ranklistPanel.ShowPlayerProfileContextEvent += OnShowPlayerProfile;
        }

        /// <summary>
        /// Hide the specified onDone.
        /// </summary>
        /// <param name="onDone">On done.</param>
        public override void Hide(Action onDone = null)
        {
            // Every handler added in Show is removed here, so a later Show does not leave double
            // subscriptions.
            tourRefs.tournamentListPanel.TournamentSelectEvent -= OnTournamentClicked;

            tourRefs.detailsPanel.ShowRanklistEvent -= OnShowRanklist;
            tourRefs.detailsPanel.OnCancelledEvent -= OnDetailsCancelled;
            tourRefs.detailsPanel.ShowGuildContextEvent -= OnShowGuild;
            tourRefs.detailsPanel.ShowPlayerProfileContextEvent -= OnShowPlayerProfile;
            tourRefs.detailsPanel.Hide(null, false);

            tourRefs.tournamentListPanel.TournamentSelectCancelledEvent -= OnTournamentCancelled;

            tourRefs.ranklistPanel.OnCancelledEvent -= OnRanklistCancelled;
            tourRefs.ranklistPanel.ShowGuildContextEvent -= OnShowGuild;
            tourRefs.ranklistPanel.ShowPlayerProfileContextEvent -= OnShowPlayerProfile;
            tourRefs.ranklistPanel.Hide(null, false);

            // Calling the cancel handler directly restores the desktop layout, whichever panel was
            // open.
            OnDetailsCancelled();

            base.Hide(onDone);
        }

        public void UpdateListTournaments(List<TournamentInformation> list)
        {
            tourRefs.tournamentListPanel.UpdateListOfTournaments(list);
        }

        public void UpdateCurrentTournamentInfo(TournamentInformation info)
        {
            tourRefs.tournamentListPanel.UpdateTournament(info);

            // After the list and its cache are patched, only the open panel is refreshed, and the
            // details panel is checked before the rank list.
            if (tourRefs.detailsPanel.IsShowing)
            {
                tourRefs.detailsPanel.Setup(info);
            }
            else if (tourRefs.ranklistPanel.IsShowing)
            {
                tourRefs.ranklistPanel.Setup(info);
            }
        }

        /// <summary>
        /// Both the details and the rank list panels feed this; with no subscriber, the request is
        /// dropped.
        /// </summary>
        private void OnShowGuild(string guildId)
        {
            if (OnShowGuildEvent != null)
                OnShowGuildEvent(guildId);
        }

        private void OnShowPlayerProfile(string playerId)
        {
            if (OnShowPlayerProfileEvent != null)
                OnShowPlayerProfileEvent(playerId);
        }

        /// <summary>
        /// Raised by the list when no slot remains selected.
        /// </summary>
        private void OnTournamentCancelled()
        {
            tourRefs.detailsPanel.Hide(null, false);

            // hide small panel on the right side
            ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(false);

            Common.Unity.Utilities.MonoBehaviourSingleton<MainMenu>.Instance.ShowGamesPanelOnDesktop(true);
        }

        private void OnTournamentClicked(TournamentInformation info)
        {
            Info = info;

            tourRefs.ranklistPanel.Hide(null, false);

            tourRefs.detailsPanel.Show(null);

            // Setup runs only when the details show nothing or another tournament, so reselecting
            // the same one keeps the panel's current state.
            if (tourRefs.detailsPanel.Info == null || tourRefs.detailsPanel.Info.Id != info.Id)
            {
                tourRefs.detailsPanel.Setup(info);
            }

            // show small center panel on the right side
            ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(true);

            Common.Unity.Utilities.MonoBehaviourSingleton<MainMenu>.Instance.ShowGamesPanelOnDesktop(false);
        }

        /// <summary>
        /// Used for the details panel's cancel event and from Hide.
        /// </summary>
        private void OnDetailsCancelled()
        {
            // hide small panel on the right side
            ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(false);

            Common.Unity.Utilities.MonoBehaviourSingleton<MainMenu>.Instance.ShowGamesPanelOnDesktop(true);
        }

        private void OnShowRanklist()
        {
            tourRefs.detailsPanel.Hide(null, false);

            tourRefs.ranklistPanel.Show(null);
            // The rank list uses the tournament currently in the details panel, not this screen's
            // Info.
            tourRefs.ranklistPanel.Setup(tourRefs.detailsPanel.Info);
        }

        private void OnRanklistCancelled()
        {
            // The details are shown again without a new Setup, so they keep the tournament they
            // had.
            tourRefs.ranklistPanel.Hide(null, false);

            tourRefs.detailsPanel.Show(null);
        }
    }
}
