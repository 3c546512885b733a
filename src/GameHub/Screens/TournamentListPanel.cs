/*
 * Shows a filterable list of tournaments, one slot object per visible entry. A cached copy of the
 * latest full list is filtered by a case-insensitive name search and by the first switched-on
 * state toggle. The result is compared with the existing slots by id, so only missing slots are
 * created and unmatched ones destroyed. Search and toggle changes rebuild from the cache, while
 * single updates patch both the cache and a matching slot. Slot clicks become a select event, or a
 * cancel event on the next frame once the last selected slot is switched off.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    public class TournamentListPanel : BasePanel
    {
        [SerializeField] private TournamentSlotEntry tournamentPrefab;
        [SerializeField] private InputField searchInputField;
        [SerializeField] private Toggle myTournamentsToggle;
        [SerializeField] private Toggle upcomingToggle;
        [SerializeField] private Toggle runningToggle;
        [SerializeField] private Toggle completedToggle;
        [SerializeField] private GameObject emptyPanel;
        [SerializeField] private LocalizedTextComponent emptyText;

        /// <summary>
        /// Full unfiltered list last received; it is replaced on each list update and patched by
        /// UpdateTournament.
        /// </summary>
        private List<TournamentInformation> tournaments = new List<TournamentInformation>();
        /// <summary>
        /// Slots currently shown, one per tournament id that the filter kept.
        /// </summary>
        private readonly List<TournamentSlotEntry> tournamentEntries = new List<TournamentSlotEntry>();

        private string currentSearch = string.Empty;

        /// <summary>
        /// Set when a slot is switched off; Update consumes it once to decide whether to cancel.
        /// </summary>
        private bool checkShouldHidePanel;

        public event Action<TournamentInformation> TournamentSelectEvent;
        public event Action TournamentSelectCancelledEvent;

        public TournamentInformation Info { get; private set; }

        private void Start()
        {
            tournamentPrefab.gameObject.SetActive(false);
        }

        public override void Show(Action onDone = null)
        {
            // Search listeners are added only when the panel is not yet showing, so a repeated
            // Show does not register them twice. Mobile filters when editing ends, other platforms
            // on each keystroke.
            if (!IsShowing)
            {
                if (searchInputField != null)
                {
                    if (!Application.isMobilePlatform)
                    {
                        searchInputField.onValueChanged.AddListener(OnSearchInputed);
                    }
                    else
                    {
                        searchInputField.onEndEdit.AddListener(OnSearchInputed);
                    }
                }
            }

            myTournamentsToggle.onValueChanged.AddListener(OnToggleChanged);
            upcomingToggle.onValueChanged.AddListener(OnToggleChanged);
            runningToggle.onValueChanged.AddListener(OnToggleChanged);
            completedToggle.onValueChanged.AddListener(OnToggleChanged);

            base.Show(onDone);
        }

        public override void Hide(Action onDone = null, bool instantly = false)
        {
            if (IsShowing)
            {
                if (searchInputField != null)
                {
                    // Both events are cleared, so this code does not need to know which one Show
                    // chose for the platform.
                    searchInputField.onEndEdit.RemoveListener(OnSearchInputed);
                    searchInputField.onValueChanged.RemoveListener(OnSearchInputed);
                }
            }

            myTournamentsToggle.onValueChanged.RemoveListener(OnToggleChanged);
            upcomingToggle.onValueChanged.RemoveListener(OnToggleChanged);
            runningToggle.onValueChanged.RemoveListener(OnToggleChanged);
            completedToggle.onValueChanged.RemoveListener(OnToggleChanged);

            base.Hide(onDone, instantly);
        }

        /// <summary>
        /// The cached entry is replaced by removing every item with the same id and appending the
        /// new one, so it moves to the end of the cache. The filter is not re-applied here, so the
        /// slot stays until the next full update.
        /// </summary>
        public void UpdateTournament(TournamentInformation info)
        {
            // find the entry in our list that is responsible for this tournament and update it
            TournamentSlotEntry entry = tournamentEntries.Find(e => e.Info.Id == info.Id);
            if (entry != null)
            {
                entry.Setup(info);
            }

            // remove the least updated version
            tournaments.RemoveAll(e => e.Id == info.Id);

            // add the new one
            tournaments.Add(info);
        }

        public void UpdateListOfTournaments(List<TournamentInformation> tournamentList)
        {
            // Copying keeps later RemoveAll and Add calls on the cache away from the caller's
            // list; OnToggleChanged and OnSearchInputed pass the cache itself, which is copied
            // again.
            tournaments = new List<TournamentInformation>(tournamentList);

            List<TournamentInformation> filteredList;
            if (!string.IsNullOrEmpty(currentSearch))
            {
                var searchLower = currentSearch.ToLower();
                filteredList = tournaments.FindAll(m => m.Name.ToLower().Contains(searchLower));
            }
            else
            {
                filteredList = new List<TournamentInformation>(tournaments);
            }

            string myId = CommonNetworking.Instance.LocalPlayer.Details.Id;
            // Only one state filter applies, in this priority: completed, running, upcoming
            // (ISSUED), then own participation. With no toggle on, every state passes.
            if (completedToggle.isOn)
            {
                filteredList.RemoveAll(t => t.TournamentState != TournamentState.COMPLETED);
            }
            else if (runningToggle.isOn)
            {
                filteredList.RemoveAll(t => t.TournamentState != TournamentState.RUNNING);
            }
            else if (upcomingToggle.isOn)
            {
                filteredList.RemoveAll(t => t.TournamentState != TournamentState.ISSUED);
            }
            else if (myTournamentsToggle.isOn)
            {
                filteredList.RemoveAll(t => !t.ParticipantIds.Contains(myId));
            }

            // check for entries that belong to games not in the list anymore and delete them
            var slotsToDelete = new List<TournamentSlotEntry>();
            // A slot whose id survives the filter is kept, and its tournament is removed from
            // filteredList so it is not created twice. For example, slots A and B against filtered
            // B and C delete A, keep B and create C. Kept slots are not set up again here.
            foreach (TournamentSlotEntry entry in tournamentEntries)
            {
                var tourEntry = entry;
                var tour = filteredList.Find(t => t.Id == tourEntry.Info.Id);
                if (tour == null)
                {
                    slotsToDelete.Add(tourEntry);
                }
                else
                {
                    filteredList.Remove(tour);
                }
            }

            // Deletion runs after the loop because RemoveSlot changes tournamentEntries, which
            // cannot be modified while it is being enumerated.
            foreach (TournamentSlotEntry slot in slotsToDelete)
            {
                RemoveSlot(slot);
            }

            // whatever is left we need to create new entries for
            foreach (TournamentInformation tour in filteredList)
            {
                CreateEntry(tour);
            }

            SortSlots();

            ShowNoTournamentsPanelIfNeeded();
        }

        private void CreateEntry(TournamentInformation tour)
        {
            // The template, hidden in Start, is cloned into its own parent container. Scale is
            // reset to one after reparenting, and the clone is activated.
            TournamentSlotEntry slot = Instantiate(tournamentPrefab);
            slot.transform.SetParent(tournamentPrefab.transform.parent);
            slot.transform.localScale = Vector3.one;
            slot.gameObject.SetActive(true);
            slot.Setup(tour);
            slot.TournamentClickedEvent += OnTournamentClicked;
            tournamentEntries.Add(slot);
        }

        private void OnToggleChanged(bool toggled)
        {
            UpdateListOfTournaments(tournaments);
        }

        private void Update()
        {
            if (checkShouldHidePanel)
            {
                // Running in the next Update rather than in the click handler lets a slot switched
                // on later in the same frame count, so moving a selection from one slot to another
                // raises no cancel.
                checkShouldHidePanel = false;
                foreach (var slot in tournamentEntries)
                {
                    if (slot.IsToggled)
                    {
                        // there is a toggled slot -> do nothing
                        return;
                    }
                }

                // nothing is toggled -> cancel tournament select
                if (TournamentSelectCancelledEvent != null)
                    TournamentSelectCancelledEvent();
            }
        }

        private void OnTournamentClicked(TournamentInformation info, bool toggled)
        {
            // Info records the last clicked tournament, whether it was switched on or off.
            Info = info;
            if (toggled)
            {
                // we toggled on
                if (TournamentSelectEvent != null)
                    TournamentSelectEvent(info);
            }
            else
            {
                // we toggled off -> check if no other slot is toggled, otherwise close the panel
                checkShouldHidePanel = true;
            }
        }

        private void RemoveSlot(TournamentSlotEntry slot)
        {
            tournamentEntries.Remove(slot);
            slot.DestroyEntry();
        }

        private void OnSearchInputed(string searchInput)
        {
            currentSearch = searchInput;
            UpdateListOfTournaments(tournaments);
        }

        private void SortSlots()
        {
        }

        private void ShowNoTournamentsPanelIfNeeded()
        {
            // With no slots, the text says why. A non-empty cache means the filters removed
            // everything, and the search text is named when there is one. An empty cache means
            // there are no tournaments at all.
            emptyPanel.SetActive(tournamentEntries.Count == 0);
            if (tournamentEntries.Count == 0)
            {
                if (tournaments.Count > 0)
                {
                    if (!String.IsNullOrEmpty(currentSearch))
                    {
                        emptyText.text =
                            new UnityGameBase.Core.Globalization.LString(
                                    "tournaments_none_found_with_filter_and_name")
                                .Params(currentSearch);
                    }
                    else
                    {
                        emptyText.text =
                            new UnityGameBase.Core.Globalization.LString("tournaments_none_found_with_filter");
                    }
                }
                else
                {
                    emptyText.text = new UnityGameBase.Core.Globalization.LString("tournaments_none_found");
                }
            }
        }
    }
}
