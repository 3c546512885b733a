/*
 * Maintains a searchable list of ranking slots for a tournament. Slots are cloned from a hidden
 * template slot and reused between updates. Subclasses call Setup, which stores the tournament,
 * and then pass a rank list to UpdateListOfSlots. That method keeps the full list, filters it by
 * the current search text, destroys slots whose element is no longer shown, and creates or
 * refreshes one slot per shown element in list order. Editing the search text filters the stored
 * full list again. Show wires the search field, while Hide unwires it and destroys every slot, so
 * the two are meant to be called in pairs; slot clicks are passed on as id-based events.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    public class BaseRanklistPanel<TOne, TTwo> : MonoBehaviour where TOne : BaseTournamentRankEntry<TTwo> where TTwo : BaseTournamentRank
    {
        [SerializeField]
        private InputField searchInputField;

        /// <summary>
        /// Template for every slot. Start deactivates it, and each clone is parented beside it, so
        /// the template stays in the list container as a hidden sibling.
        /// </summary>
        [SerializeField]
        protected TOne slotEntryPrefab;

        [SerializeField]
        private GameObject emptyPanel;

        [SerializeField]
        private LocalizedTextComponent emptyText;

        [SerializeField]
        private string locaKeyNoParticipantsFound = "tournaments_no_players_found";

        [SerializeField]
        private string locaKeyNoParticipantsFoundWithName = "tournaments_no_players_found";

        protected TournamentInformation info;

        /// <summary>
        /// Slots currently alive, one per element that passed the last filter; the empty panel is
        /// shown whenever this list has no items.
        /// </summary>
        protected List<TOne> entries = new List<TOne>();

        /// <summary>
        /// Full unfiltered list last passed to UpdateListOfSlots; each search edit filters this
        /// list again.
        /// </summary>
        protected List<TTwo> elementsList = new List<TTwo>();

        protected string currentSearch = string.Empty;

        public bool IsShowing { get; private set; }


        public event Action<string> ShowElementContextEvent;

        public event Action<string, bool> ShowAvatarEvent;


        private void Start()
        {
            slotEntryPrefab.gameObject.SetActive(false);
        }


        public virtual void Show()
        {
            // Returning early when the panel is already showing and active keeps the search
            // listener from being added a second time.
            if (IsShowing && this.gameObject.activeSelf)
            {
                return;
            }

            IsShowing = true;
            gameObject.SetActive(true);

            searchInputField.text = string.Empty;
            this.currentSearch = string.Empty;

            // With mobile input the list is filtered only when editing ends; otherwise it is
            // filtered on every keystroke.
            if (!GameRoot.UsesMobileInput())
            {
                this.searchInputField.onValueChanged.AddListener(this.OnSearchFieldEdited);
            }
            else
            {
                this.searchInputField.onEndEdit.AddListener(this.OnSearchFieldEdited);
            }
        }


        public virtual void Hide()
        {
            IsShowing = false;
            ClearList();

            if (this.searchInputField != null)
            {
                // Both listeners are removed because Show may have added either one.
                this.searchInputField.onEndEdit.RemoveListener(this.OnSearchFieldEdited);
                this.searchInputField.onValueChanged.RemoveListener(this.OnSearchFieldEdited);
            }
        }


        public virtual void Setup(TournamentInformation ti)
        {
            this.info = ti;
        }


        protected bool DoesMatchSearch(TTwo element, string search)
        {
            // Case-insensitive substring match, because the caller passes an already lowercased
            // search: "ann" matches a name "JoAnna".
            return element.name.ToLower().Contains(search);
        }


        protected bool IsSameEntry(TOne entry, TTwo element)
        {
            // Slots and elements are matched by id rather than by reference, so a refreshed
            // element with the same id reuses its existing slot.
            return element != null && entry != null && entry.RankEntry != null && element.id == entry.RankEntry.id;
        }


        protected void UpdateListOfSlots(List<TTwo> list, bool forceUiAnimatedUpdate = false)
        {
            this.elementsList = list;

            // get generic filtered elementsList...
            List<TTwo> filtered;

            // With an empty search every element is shown.
            if (!string.IsNullOrEmpty(this.currentSearch))
            {
                string searchLower = currentSearch.ToLower();
                filtered = this.elementsList.FindAll((TTwo m) => DoesMatchSearch(m, searchLower));
            }
            else
            {
                filtered = new List<TTwo>(list);
            }

            // find all obsolete entries to be removed
            List<TOne> toBeRemoved = new List<TOne>();
            // Example: with slots A, B and C and a search that matches only B, A and C are
            // destroyed here, and B is kept and refreshed below.
            foreach (var entry in this.entries)
            {
                // search for a entry in the fitlered entries which matches the current entry
                var se = entry;
                var found = filtered.Find((elem) => this.IsSameEntry(se, elem));
                if (found == null)
                {
                    toBeRemoved.Add(entry);
                }
            }

            // remove missing entries
            foreach (var remove in toBeRemoved)
            {
                this.RemoveSlot(remove);
            }

            // Each shown element's slot is moved to the last sibling position in turn, so the slot
            // order in the container ends up matching the filtered list.
            foreach (var element in filtered)
            {
                this.CreateOrUpdateSlot(element);
            }

            this.ShowNoPlayersPanelIfNeeded();
        }


        private void ShowNoPlayersPanelIfNeeded()
        {
            this.emptyPanel.SetActive(this.entries.Count == 0);
            if (this.entries.Count == 0)
            {
                if (string.IsNullOrEmpty(this.currentSearch))
                {
                    this.emptyText.text = new LString(this.locaKeyNoParticipantsFound);
                }
                else
                {
                    // The search text is passed as a parameter to the localized message.
                    this.emptyText.text = new LString(this.locaKeyNoParticipantsFoundWithName).Params(this.currentSearch);
                }
            }
        }


        private void ClearList()
        {
            // Destroys every slot's GameObject, empties both lists and then shows the empty panel.
            foreach(var entry in this.entries)
            {
                entry.DestroyEntry();
            }
            this.entries.Clear();
            this.elementsList.Clear();
            this.ShowNoPlayersPanelIfNeeded();
        }


        private void OnSearchFieldEdited(string search)
        {
            this.currentSearch = search;
            // Passing the stored full list filters all elements again, not just the ones currently
            // shown.
            this.UpdateListOfSlots(elementsList);
        }


        private void CreateOrUpdateSlot(TTwo entry)
        {
            // Check if entry already exists.
            var myEntry = this.entries.Find((e) => this.IsSameEntry(e, entry));
            if (myEntry == null)
            {
                // The clone copies the inactive template, so it has to be activated, placed under
                // the template's parent and given unit scale.
                myEntry = Instantiate(this.slotEntryPrefab);
                myEntry.gameObject.SetActive(true);
                myEntry.transform.SetParent(this.slotEntryPrefab.transform.parent);
                myEntry.transform.localScale = Vector3.one;
                
                // These handlers are removed in RemoveSlot before the slot is destroyed.
                myEntry.ShowElementProfileEvent += OnShowElementContext;
                myEntry.ShowAvatarEvent += OnAvatarElement;
                this.entries.Add(myEntry);
            }

            myEntry.Setup(entry, this.info);
            myEntry.transform.SetAsLastSibling();
        }


        private void OnAvatarElement(BaseLeaderboardEntry slot, bool toggled)
        {
            if (this.ShowAvatarEvent != null)
            {
                // Passes on the id from the slot's data object together with the toggle state.
                this.ShowAvatarEvent(slot.DataObject.Id, toggled);
            }
        }

        private void OnShowElementContext(BaseLeaderboardEntry elem)
        {
            if (this.ShowElementContextEvent != null)
            {
                this.ShowElementContextEvent(elem.DataObject.Id);
            }
        }

        private void RemoveSlot(TOne slot)
        {
            slot.ShowElementProfileEvent -= OnShowElementContext;
            slot.ShowAvatarEvent -= OnAvatarElement;
            slot.DestroyEntry();
            this.entries.Remove(slot);
        }
    }
}
