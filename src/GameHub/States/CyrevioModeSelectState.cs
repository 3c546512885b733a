/*
 * Sets up mode selection for the base game. Players with only ArrivalAtCyrevio are sent to a buy
 * or promotion message. Auto match is locked without the base game or when offline, and custom
 * match needs a player name and a connection. Each lock comes with a localization key for the
 * tooltip, picked by priority.
 */
using Cyrevio.GameLogic.Utilities;
using Common.Net;

namespace GameHub.States
{
    public class CyrevioModeSelectState : BaseModeSelectState
    {
        public CyrevioModeSelectState(string name) : base(name) {}

        public override ExpansionsEnum Expansion
        {
            get { return ExpansionsEnum.CyrevioBaseGame; }
        }

        protected override string FreeMatchScenarioName
        {
            get { return "firstisland"; }
        }

        protected override GameHubMenuStates CustomMatchState
        {
            get { return GameHubMenuStates.CyrevioCustomMatch; }
        }
        protected override GameHubMenuStates TutorialState
        {
            get { return GameHubMenuStates.CyrevioTutorialSelect; }
        }
        protected override GameHubMenuStates AutoMatchState
        {
            get { return GameHubMenuStates.CyrevioAutoMatch; }
        }
        protected override GameHubMenuStates SingleplayerState
        {
            get { return GameHubMenuStates.CyrevioScenarioSelect; }
        }

        protected override string ScreenName
        {
            get { return "CommonModeSelect"; }
        }

        protected override void SetupButtons()
        {
            base.SetupButtons();

            // One offline check drives the free-match, auto-match and custom-match locks below.
            bool isOffline = !CommonNetworking.Instance.Connection.IsConnected;

            // Singleplayer stays open for owners of either ArrivalAtCyrevio or the base game.
            screen.LockSinglePlayerButton(!this.HasLocalPlayerExpansion(), "meta_tutorial_play_tutorial_first");

            screen.LockFreeMatchButton(isOffline, "offline_not_available");

            // Despite the variable's name, this checks ownership of CyrevioBaseGame.
            bool isLocalPlayerCAKLocked = !this.HasExpansion(ExpansionsEnum.CyrevioBaseGame);

            bool lockAutoMatchButton = isOffline || isLocalPlayerCAKLocked;
            string lockAutoMatchButtonTooltip = string.Empty;
            // A missing expansion takes priority over being offline. On non-desktop platforms the
            // expansion lock shows no tooltip.
            if (isLocalPlayerCAKLocked)
                lockAutoMatchButtonTooltip = GameRoot.IsDesktop() ? "menu_expansion_required_to_proceed" : string.Empty;
            else if (isOffline)
                lockAutoMatchButtonTooltip = "offline_not_available";
            // The last argument is true only when the lock comes from being offline alone.
            screen.LockAutoMatchButton(lockAutoMatchButton, lockAutoMatchButtonTooltip, !isLocalPlayerCAKLocked && isOffline);

            bool hasPlayerName = this.HasPlayerName();
            bool lockCustomMatchButton = isOffline || !hasPlayerName;
            string lockCustomMatchButtonTooltip = string.Empty;
            // A missing name takes priority over being offline, mirroring the auto-match case.
            if (!hasPlayerName)
                lockCustomMatchButtonTooltip = "meta_tutorial_custommatch_basegame";
            else if (isOffline)
                lockCustomMatchButtonTooltip = "offline_not_available";
            screen.LockCustomMatchButton(lockCustomMatchButton, lockCustomMatchButtonTooltip, hasPlayerName && isOffline);
        }

        protected override void HandleSingleplayerClickEvent()
        {
            if (!this.HasLocalPlayerExpansion())
            {
                // Offline players who own the expansion only through a promotion get an offline
                // notice; all others get the buy or ArrivalAtCyrevio overlay.
                if (CommonNetworking.Instance.IsConnected == false && CommonNetworking.Instance.LocalPlayer.Details.HasExpansionViaPromotion(this.Expansion))
                {
                    DisplayPromotionOfflineNotAvailable();
                }
                else
                {
                    DisplayBuyOrArrivalAtCyrevioOverlay();
                }
            }
            else
            {
                SetState(SingleplayerState);
            }
        }

        protected override void HandleCustomMatchClickEvent()
        {
            // Offline with no name leads to naming the player; offline with a name does nothing.
            if (CommonNetworking.Instance.Connection.IsConnected)
                SetState(CustomMatchState);
            else if (!this.HasPlayerName())
                SetState(GameHubMenuStates.MetaTutorialNamePlayerState);
        }

        protected override CyrevioGameUtils.ExpansionId SelectedGameType
        {
            get { return CyrevioGameUtils.ExpansionId.CyrevioBase; }
        }

        protected override bool HasLocalPlayerExpansion()
        {
            // Either expansion counts as access to this mode, so ArrivalAtCyrevio-only players
            // pass this check.
            return this.HasExpansion(ExpansionsEnum.CyrevioArrivalAtCyrevio) || this.HasExpansion(ExpansionsEnum.CyrevioBaseGame);
        }

        private bool HasPlayerName()
        {
            return !string.IsNullOrEmpty(CommonNetworking.Instance.LocalPlayer.Details.Name);
        }
    }
}
