/*
 * Lists guilds in a scrollable, filterable view and turns its widgets' input into events for
 * whoever drives the guild screen. Show wires up the search field, the two sort toggles, the entry
 * click callback and the local player's guild updates, and Hide removes them again. The lowercased
 * search text and CurrentToggleState go to the distributor both when new slots are loaded and
 * whenever the filter or sort changes. A click only sets a flag. The next Update looks up the
 * toggled entry and raises GuildEntryClicked with its guild, or with null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Common.Net;
using Common.Unity.UI;
using UnityGameBase.Core.Input;
using Common.Unity.Utilities;

namespace GameHub.Screens
{
    public class GuildListPanel : BasePanel
    {
        public enum ToggleState { MEMBERCOUNT, ELO }

        /// <summary>
        /// Starts as MEMBERCOUNT, the enum's zero value, until one of the toggles is switched on.
        /// It is read whenever entries are loaded or refiltered.
        /// </summary>
        public ToggleState CurrentToggleState { get; private set; }
        [SerializeField]
        private DistributeGuildsAsync distributeGuilds;
        [SerializeField]
        private ScrollRectLoader scrollRectLoader;
        [SerializeField]
        private InputField searchInputfield;
        [SerializeField]
        private Toggle membersCountToggle;
        [SerializeField]
        private Toggle eloToggle;

        /// <summary>
        /// Set by the click callback and used once by the next Update, so several clicks in one
        /// frame raise GuildEntryClicked only once.
        /// </summary>
        private bool entryWasSelected = false;

        public event Action<string> GuildNameSearchEditedEvent;
        public event Action<string> GuildNameSearchEnteredEvent;
        public event Action ToggleStateChanged;
        public event Action<Guild> GuildEntryClicked;
        /// <summary>
        /// A public delegate field rather than an event, so outside code can assign or replace it
        /// as well as add to it. It passes on the scroll loader's bool unchanged.
        /// </summary>
        public Action<bool> HasScrolledBeyondScrollRect;

        protected override void Awake()
        {
            base.Awake();
            scrollRectLoader.HasScrolledBeyondScrollRect += OnHasScrolled;
        }

        private void OnHasScrolled(bool bottom)
        {
            if (HasScrolledBeyondScrollRect != null)
            {
                HasScrolledBeyondScrollRect.Invoke(bottom);
            }
        }

        /// <summary>
        /// Reads the entries' toggle state instead of the click arguments. The first entry whose
        /// IsToggled is true wins, and if none is toggled the listeners receive null. The flag is
        /// cleared even when nobody listens.
        /// </summary>
        void Update()
        {
            if (entryWasSelected)
            {
                entryWasSelected = false;
                if (GuildEntryClicked != null)
                {
                    foreach (var entry in distributeGuilds.Entries)
                    {
                        if (entry.IsToggled)
                        {
                            GuildEntryClicked.Invoke(entry.DataObject);
                            return;
                        }
                    }
                    GuildEntryClicked.Invoke(null);
                }
            }
        }

        public void SetInteractable(bool connected)
        {
            searchInputfield.interactable = connected;
            membersCountToggle.interactable = connected;
            eloToggle.interactable = connected;
        }

        public override void Show(Action onDone = null)
        {
            // On desktop the list is refiltered on every keystroke. On mobile it is refiltered
            // only once editing ends, through OnSearchGuildEntered.
            if (!Application.isMobilePlatform)
            {
                searchInputfield.onValueChanged.AddListener(OnSearchGuildEdited);
            }
            else
            {
                searchInputfield.onEndEdit.AddListener(OnSearchGuildEntered);
            }

            eloToggle.onValueChanged.AddListener(OnEloToggleChanged);
            membersCountToggle.onValueChanged.AddListener(OnMemberCountToggleChanged);
            CommonNetworking.Instance.LocalPlayer.Guilds.GuildUpdatedEvent += OnPlayersGuildUpdated;

            distributeGuilds.OnEntryClick += OnEntryClick;

            TrySend(onDone);
        }

        /// <summary>
        /// Both search listeners are removed whatever the platform, since removing a UnityEvent
        /// listener that was never added does nothing.
        /// </summary>
        public override void Hide(Action onDone = null, bool instantly = false)
        {
            CommonNetworking.Instance.LocalPlayer.Guilds.GuildUpdatedEvent -= OnPlayersGuildUpdated;
            searchInputfield.onEndEdit.RemoveListener(OnSearchGuildEntered);
            searchInputfield.onValueChanged.RemoveListener(OnSearchGuildEdited);
            eloToggle.onValueChanged.RemoveListener(OnEloToggleChanged);
            membersCountToggle.onValueChanged.RemoveListener(OnMemberCountToggleChanged);

            distributeGuilds.OnEntryClick -= OnEntryClick;
            TrySend(onDone);
        }

        public void Clear()
        {
            distributeGuilds.Clear();
        }

        /// <summary>
        /// Sorting is set up before the slots are updated, so newly added entries use the current
        /// search text and sort key. The final false is passed straight to the distributor.
        /// </summary>
        public void UpdateListOfSlots(List<Guild> guildsList, bool addEntries, bool addToBottom)
        {
            distributeGuilds.SetupSorting(searchInputfield.text.ToLower(), CurrentToggleState);
            distributeGuilds.UpdateListOfSlots(guildsList, addEntries, addToBottom, false);
        }

        private void UpdateEntries()
        {
            distributeGuilds.UpdateFilter(searchInputfield.text.ToLower(), CurrentToggleState);
        }

        public void ShowLoader(bool show)
        {
            distributeGuilds.ShowLoader(show);
        }

        /// <summary>
        /// Null is ignored. The guild is matched by Id, not by reference, so a fresh Guild object
        /// from the network still finds its slot. If the guild isn't listed, nothing changes.
        /// </summary>
        public void SelectGuild(Guild activeGuild)
        {
            if (activeGuild == null)
            {
                return;
            }

            var slotEntry = distributeGuilds.Entries.Find(s => s.DataObject.Id == activeGuild.Id);
            if (slotEntry)
            {
                slotEntry.SetToggleIsOn(true);
            }
        }

        public void DisableAllLoaders()
        {
            foreach (var entry in distributeGuilds.Entries)
            {
                entry.SetLoaderActive(false);
            }
        }

        /// <summary>
        /// Entries are matched by guild Id. An unknown id leaves the list as it is.
        /// </summary>
        public void RemoveGuild(string id)
        {
            var entry = distributeGuilds.Entries.Find(g => g.DataObject.Id == id);

            if (entry != null)
            {
                distributeGuilds.RemoveSlot(entry);
            }
        }

        /// <summary>
        /// Refreshes the existing slot in place with the new guild data. A guild that isn't listed
        /// is not added.
        /// </summary>
        public void UpdateGuild(Guild guild)
        {
            var entry = distributeGuilds.Entries.Find(g => g.DataObject.Id == guild.Id);
            if (entry != null)
            {
                entry.UpdateEntry(guild);
            }
        }

        private void TrySend(Action onDone)
        {
            if (onDone != null)
            {
                onDone.Invoke();
            }
        }

        /// <summary>
        /// Raised for the local player's own guild. If that guild is not in the list, UpdateGuild
        /// finds no entry and nothing changes.
        /// </summary>
        private void OnPlayersGuildUpdated()
        {
            var g = CommonNetworking.Instance.LocalPlayer.Guilds.Guild;
            if (g != null)
            {
                UpdateGuild(g);
            }
        }

        private void OnSearchGuildEdited(string guildName)
        {
            if (GuildNameSearchEditedEvent != null)
            {
                GuildNameSearchEditedEvent.Invoke(guildName);
            }
            UpdateEntries();
        }

        private void OnSearchGuildEntered(string guildName)
        {
            if (GuildNameSearchEnteredEvent != null)
            {
                GuildNameSearchEnteredEvent.Invoke(guildName);
            }
            UpdateEntries();
        }

        /// <summary>
        /// Only a toggle that switches on acts; a call with false is ignored. So if the member
        /// count toggle switches off while the Elo toggle switches on, ToggleStateChanged is raised
        /// and the list refiltered only once.
        /// </summary>
        private void OnEloToggleChanged(bool val)
        {
            if (val)
            {
                CurrentToggleState = ToggleState.ELO;
                if (ToggleStateChanged != null)
                {
                    ToggleStateChanged.Invoke();
                }
                UpdateEntries();
            }
        }

        private void OnMemberCountToggleChanged(bool val)
        {
            if (val)
            {
                CurrentToggleState = ToggleState.MEMBERCOUNT;
                if (ToggleStateChanged != null)
                {
                    ToggleStateChanged.Invoke();
                }
                UpdateEntries();
            }
        }

        /// <summary>
        /// The guild and selected arguments are not used, because Update works out the selection
        /// itself.
        /// </summary>
        private void OnEntryClick(Guild g, bool selected)
        {
            entryWasSelected = true;
        }
    }
}
