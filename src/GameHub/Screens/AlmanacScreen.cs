/*
 * Screen holding an AlmanacPanel and two toggles that pick the game type. Show fetches the panel
 * and references from the screen instance, shows the panel and attaches the toggle listeners. Hide
 * removes the listeners before hiding the panel and the screen. OnGameTypeSelected is raised only
 * when a toggle is switched on. SetCategories, ClearLists and SelectedGameType all use objects
 * fetched in Show, so they need Show to have run.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Common.PlayerAccount.Almanac;
using Common.Screens;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    public class AlmanacReferences : BaseMainMenuReferences
    {
#pragma warning disable 0649
        public Toggle cyrevioToggle;
        public Toggle rivalsToggle;
#pragma warning restore 0649
    }

    public class AlmanacScreen : BaseMainMenuScreen
    {
        AlmanacPanel panel;

        AlmanacReferences alRefs;

        public event Action<GameType> OnGameTypeSelected;

        public GameType SelectedGameType
        {
            // Anything other than the Cyrevio toggle being on counts as Rivals, including both
            // toggles off.
            get { return alRefs.cyrevioToggle.isOn ? GameType.Cyrevio : GameType.Rivals; }
        }

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);

            panel = screenInstance.GetComponentInChildren<AlmanacPanel>();
            panel.Show();
            alRefs = screenInstance.GetComponentInChildren<AlmanacReferences>();
            // Listeners are added on every Show and removed in Hide, so showing again after a hide
            // does not stack duplicate handlers.
            alRefs.cyrevioToggle.onValueChanged.AddListener(OnCyrevioToggled);
            alRefs.rivalsToggle.onValueChanged.AddListener(OnRivalsToggled);
        }

        public override void Hide(Action onDone = null)
        {
            alRefs.cyrevioToggle.onValueChanged.RemoveListener(OnCyrevioToggled);
            alRefs.rivalsToggle.onValueChanged.RemoveListener(OnRivalsToggled);
            panel.Hide();
            base.Hide(onDone);
        }

        public void SetCategories(List<Category> categories)
        {
            panel.SetCategories(categories);
        }

        public void ClearLists()
        {
            panel.ClearLists();
        }

        private void OnCyrevioToggled(bool toggled)
        {
            TrySend(toggled, GameType.Cyrevio);
        }

        private void OnRivalsToggled(bool toggled)
        {
            TrySend(toggled, GameType.Rivals);
        }

        private void TrySend(bool toggled, GameType gameType)
        {
            // A toggle turning off is ignored. The null check skips raising the event when nobody
            // has subscribed.
            if (toggled && OnGameTypeSelected != null)
            {
                OnGameTypeSelected(gameType);
            }
        }
    }
}
