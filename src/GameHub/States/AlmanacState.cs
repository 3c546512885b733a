/*
 * Shows the almanac screen from the player main screen and fills it with the categories of the
 * selected game type. Back returns to the player main state. A category list is fetched only when
 * the selected game type differs from the last one that was shown.
 */
using System;
using Common.GameLogic.Model;
using Common.PlayerAccount.Almanac;
using Common.Unity.Utilities;
using UnityGameBase.Core.XUI;

namespace GameHub.States
{
    public class AlmanacState : BaseGameHubState<Screens.AlmanacScreen>
    {
        /// <summary>
        /// Keeps its value between openings, so reopening with the same game type reuses the
        /// categories already set on the screen.
        /// </summary>
        private GameType? current;

        public AlmanacState(string name) : base(name, "AlmanacScreen")
        {
            PlayerMainScreen screen = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
            screen.AmanacClickEvent += HandleAlmanacClickEvent;
        }

        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.PlayerMain; }
        }

        private void HandleAlmanacClickEvent()
        {
            SetState(GameHubMenuStates.Almanac);
        }
        protected override void OpenScreen(Action onDone = null)
        {
            // The current selection is applied once by hand before subscribing, so the categories
            // match it even if no selection event fires.
            screen.Show(onDone);
            GameType game = screen.SelectedGameType;
            OnGameTypeSelected(game);
            screen.OnGameTypeSelected += OnGameTypeSelected;
        }

        protected override void CloseScreen(Action onDone = null)
        {
            screen.OnGameTypeSelected -= OnGameTypeSelected;
            screen.Hide(() =>
            {
                if (onDone != null)
                    onDone();
            }
                );
        }

        void OnGameTypeSelected(GameType gameType)
        {
            // The null case makes sure the first selection always loads categories.
            if (current == null || current != gameType)
            {
                current = gameType;
                var categories = MonoBehaviourSingleton<AlmanacController>.Instance.Almanac.GetCategories(gameType);
                screen.SetCategories(categories);
            }
        }
    }
}
