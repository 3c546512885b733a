/*
 * Adapts the custom match to the base game and to players who have only ArrivalAtCyrevio. Each UI
 * refresh, selection and removal rescans the players and records whether any lacks the base game.
 * That flag locks game options and caps the table at three seats, and such limited local players
 * see only the ArrivalAtCyrevio scenario and Easy AIs.
 */
using Common.GameLogic.Model;
using Common.Net;
using GameHub.Screens;
using System.Collections.Generic;

namespace GameHub.States
{
    public class CyrevioCustomMatchState : BaseCustomMatchState
    {
        /// <summary>
        /// Set by SetBlockedGameOptions on every refresh, selection and removal; GetMaxPlayers
        /// reads it.
        /// </summary>
        private bool isAnyPlayerPlayingArrivalAtCyrevio;

        public CyrevioCustomMatchState(string name) : base(name)
        {
        }

        protected override ExpansionsEnum Expansion
        {
            get { return ExpansionsEnum.CyrevioBaseGame; }
        }

        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.CyrevioModeSelect; }
        }

        protected override int GetMaxPlayers()
        {
            // Three seats when the local player lacks the base game or any player in the match
            // does; otherwise the base limit.
            if (Expansion == ExpansionsEnum.CyrevioBaseGame && !CommonNetworking.Instance.LocalPlayer.Details.HasExpansion(Expansion))
                return 3;
            if (this.isAnyPlayerPlayingArrivalAtCyrevio)
                return 3;

            return base.GetMaxPlayers();
        }

        protected override HashSet<string> GetAvailableScenarios()
        {
            if (Common.Net.Expansions.HasLocalPlayerOnlyArrivalAtCyrevio())
            {
                // Only the first scenario returned for ArrivalAtCyrevio is offered.
                var onlyArrivalAtCyrevioName = ScenarioSetupCollection.Instance.GetScenariosForExpansion(Common.Net.ExpansionsEnum.CyrevioArrivalAtCyrevio, false)[0].ScenarioName;
                return new HashSet<string>() { onlyArrivalAtCyrevioName };
            }
            return base.GetAvailableScenarios();
        }

        protected override List<PlayerDetails> GetAiChars(List<PlayerDetails> invitedPlayers)
        {
            var baseRes = base.GetAiChars(invitedPlayers);
            // Players without the base game may add only Easy AIs.
            if (!CommonNetworking.Instance.LocalPlayer.Details.HasExpansion(this.Expansion))
                baseRes.RemoveAll((p) => { return p.AiDifficulty != AIDifficulty.Easy; });
            return baseRes;
        }

        protected override void UpdateUI()
        {
            // Runs before the base refresh, so the seat limit and option lock reflect the current
            // lobby.
            this.SetBlockedGameOptions(Lobby.PlayersInLobby);
            base.UpdateUI();
        }

        protected override void OnPlayerSelected(PlayerDetails p, List<PlayerDetails> players)
        {
            base.OnPlayerSelected(p, players);
            this.SetBlockedGameOptions(players);
        }

        protected override void RemovePlayerFromList(PlayerDetails p, List<PlayerDetails> players)
        {
            base.RemovePlayerFromList(p, players);
            this.SetBlockedGameOptions(players);
        }

        private void SetBlockedGameOptions(List<PlayerDetails> players)
        {
            // Localization key shown with the lock; it switches to the tutorial message when the
            // local player is the one missing the base game.
            string safeExplanation = "one_player_not_basegame";

            // In case the local player is not playing base game he cannot "see" server settings
            if (!CommonNetworking.Instance.LocalPlayer.Details.HasExpansion(ExpansionsEnum.CyrevioBaseGame))
                safeExplanation = "meta_tutorial_gameoptions_disabled";

            // One player without the base game is enough to lock the options for everyone.
            PlayerDetails nonBaseGamePlayer = players.Find((pl) => { return !pl.HasExpansions(ExpansionsEnum.CyrevioBaseGame); });
            this.isAnyPlayerPlayingArrivalAtCyrevio = nonBaseGamePlayer != null;
            this.screen.SetGameOptionsBlocked(this.isAnyPlayerPlayingArrivalAtCyrevio, safeExplanation);
        }
    }
}
