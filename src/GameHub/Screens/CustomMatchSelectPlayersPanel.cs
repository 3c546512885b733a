/*
 * Custom-match player picker that adds a human toggle, an AI toggle, one entry prefab per slot
 * entry type, and a mobile exit button. Show subscribes the toggle handlers once per showing and
 * turns the exit button on; Hide turns the button off and removes the handlers. A toggle changing
 * to on raises HumanPlayerClickEvent or AiPlayerClickEvent unless sendEvents is false. Whether the
 * AI toggle is on also changes the empty-list message.
 */
#region

using System;
using Common.Net;
using UnityEngine;
using UnityEngine.Events;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

#endregion

namespace GameHub.Screens
{
    public class CustomMatchSelectPlayersPanel : BaseMatchSelectPlayersPanel
    {
        /// <summary>
        /// Indexed by the integer value of CurrentSlotEntryType, and clamped to the last element.
        /// </summary>
        [SerializeField] protected BasePlayerEntry[] slotEntryPrefabs;
        [SerializeField] private Toggle humanPlayerToggle;
        [SerializeField] private Toggle aiPlayerToggle;
        [SerializeField] private GameObject mobileExitBtnContainer;

        public event Action HumanPlayerClickEvent;
        public event Action AiPlayerClickEvent;

        public bool IsAiToggled
        {
            get { return aiPlayerToggle.isOn; }
        }

        /// <summary>
        /// Only the human toggle follows the connection state; the AI toggle's interactability is
        /// left unchanged.
        /// </summary>
        public override void SetInteractable(bool connected)
        {
            base.SetInteractable(connected);
            humanPlayerToggle.interactable = connected;
        }

        protected override void Start()
        {
            base.Start();
            // hide all prefabs just in case
            foreach (var prefab in slotEntryPrefabs)
            {
                // The prefabs act as templates and stay inactive.
                prefab.gameObject.SetActive(false);
            }
        }

        protected override BasePlayerEntry GetSlotPrefab(PlayerDetails details)
        {
            var index = (int)CurrentSlotEntryType;
            // For example, with two prefabs and an entry type of value 3, the index is clamped to
            // 1 and the second prefab is used.
            if (index > slotEntryPrefabs.Length - 1)
                index = slotEntryPrefabs.Length - 1; // if the enum type is greater than we have the last prefab use it...
            return slotEntryPrefabs[index];
        }

        public override void Show()
        {
            // A repeat Show while already showing adds no second set of toggle listeners, but it
            // still turns the exit button on and runs base.Show.
            if (!IsShowing)
            {
                AddListener(humanPlayerToggle, OnHumanPlayer);
                AddListener(aiPlayerToggle, OnAiPlayer);
            }
            EnableMobileExitButton(true);
            base.Show();
        }

        public override void Hide(bool instantly = false)
        {
            base.Hide(instantly);

            EnableMobileExitButton(false);

            RemoveListener(humanPlayerToggle, OnHumanPlayer);
            RemoveListener(aiPlayerToggle, OnAiPlayer);
        }

        protected Transform GetContainerParentForPlayerDetails(PlayerDetails details)
        {
            // Every player detail maps to the same parent, which is the parent of the first
            // prefab; details is not read.
            return slotEntryPrefabs[0].transform.parent;
        }

        private void EnableMobileExitButton(bool show)
        {
            if (mobileExitBtnContainer != null)
            {
                mobileExitBtnContainer.SetActive(show);
            }
        }

        protected override void SortEntries()
        {
            if (entries.Count > 0 && entries[0].DataObject.IsAi == true)
            {
                entries.Sort(new AiSelectListComparer());
            }
            else
            {
                entries.Sort((first, second) => string.Compare(first.DataObject.Name, second.DataObject.Name,
                                                               StringComparison.Ordinal));
            }
        }

        protected override string GetEmptyPanelText()
        {
            // In AI mode the message always includes the search text, even when that text is
            // empty.
            if (IsAiToggled)
            {
                return new LString("search_ai_not_found").Params(currentSearch);
            }

            if (string.IsNullOrEmpty(currentSearch))
            {
                return new LString("friends_search_for_new_friends");
            }
            return new LString("friends_search_friend_not_found").Params(currentSearch);
        }

        private void AddListener(Toggle toggle, UnityAction<bool> action)
        {
            // Both listener helpers skip a null toggle.
            if (toggle != null)
            {
                toggle.onValueChanged.AddListener(action);
            }
        }

        private void RemoveListener(Toggle toggle, UnityAction<bool> action)
        {
            if (toggle != null)
            {
                toggle.onValueChanged.RemoveListener(action);
            }
        }

        private void OnHumanPlayer(bool toggled)
        {
            // Only a change to on raises the event, and a change to off raises nothing. sendEvents
            // lets subclasses set toggles without firing these events.
            if (sendEvents && toggled && HumanPlayerClickEvent != null)
            {
                HumanPlayerClickEvent.Invoke();
            }
        }

        private void OnAiPlayer(bool toggled)
        {
            if (sendEvents && toggled && AiPlayerClickEvent != null)
            {
                AiPlayerClickEvent.Invoke();
            }
        }
    }
}
