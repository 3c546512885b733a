/*
 * Holds the list, details and rank list panels of the tournaments screen, which TournamentsScreen
 * finds among its screen instance's children.
 */
using Common;
using Common.Net;
using GameHub.Misc;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    /// <summary>
    /// Tournaments references.
    /// </summary>
    public class TournamentsReferences : BaseMainMenuReferences
    {
        public TournamentListPanel tournamentListPanel;

        public TournamentDetailsPanel detailsPanel;

        public RankListPanel ranklistPanel;
    }
}
