using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.XUI;
using UnityEngine.Serialization;

namespace Common.Unity.DistributeEntries
{
    /// <summary>
    /// Dynamically creates and adds a prefab entry to the parent for every item in the given list in the UpdateSlot function.
    /// Is able to move instantiated gameobjects to entries(Slots) before the list resort.
    /// </summary>
    public abstract class DistributeEntriesAsync<TOne, TTwo> : MonoBehaviour where TOne : IEntry<TTwo> where TTwo : IEntryDataObject
    {
        /// <summary>
        /// Template row, hidden in Start. By default GetSlotPrefab returns it, and its parent is
        /// the container every new slot is moved into.
        /// </summary>
        [SerializeField]
        private TOne originalEntry;

        [FormerlySerializedAs("emptyPlayersListPanel")]
        [SerializeField]
        protected GameObject emptyMessagePanel;

        [FormerlySerializedAs("emptyPlayersListText")]
        [SerializeField]
        protected LocalizedTextComponent emptyMessageText;

        [FormerlySerializedAs("loader")]
        [SerializeField]
        GameObject loaderAnimation = null;

        /// <summary>
        /// Slots and data items are matched by EntryId, so each id has at most one slot.
        /// </summary>
        protected List<TOne> entries = new List<TOne>(); //Actual Entries.
        protected List<TTwo> dataList = new List<TTwo>(); //Data Objects which define a row in a List. How they are compared is up to implementation.

        protected WaitForEndOfFrame waitForEndOfFrame;
        protected bool IsInteractable { get; private set; }
        private bool coroutineRunning=false;

        protected bool CoroutineRunning {get {return coroutineRunning;}}

        protected virtual void Start()
        {
            IsInteractable = true;
            waitForEndOfFrame = new WaitForEndOfFrame();

            if (originalEntry != null)
            {
                // Clones copy this inactive state. SortSlots is the only place that activates
                // them, so rows first appear in sorted order.
                originalEntry.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// deletes all entries and clears the list of prefabs.
        /// </summary>
        public virtual void Clear()
        {
            // Stop a running distribution first, or it would keep creating and yielding over the
            // slots destroyed below.
            StopAllCoroutines();
            foreach (TOne slot in entries)
            {
                // DisposeSlot runs before DestroyEntry, so subclasses can still reach the slot
                // while releasing it.
                DisposeSlot(slot);
                slot.DestroyEntry();
            }
            dataList.Clear();
            entries.Clear();
            ShowLoader(false);
        }

        /// <summary>
        /// Remove specific slot out of the entries
        /// </summary>
        /// <param name="slot">Slot.</param>
        public void RemoveSlot(TOne slot)
        {
            DisposeSlot(slot);
            slot.DestroyEntry();
            entries.Remove(slot);
        }

        /// <summary>
        /// Updates entries by given list. Generates new prefab if there are new entries.
        /// It doesn't delete entries which are outside of given list.
        /// </summary>
        public virtual void UpdateListOfSlots(List<TTwo> list, bool addEntries = false, bool addToBottom = true, bool dontShowEmptyPanel = false)
        {
            // Only one distribution runs at a time; a new call cancels one that is midway. While
            // the object is inactive the call does nothing and the list is not stored.
            StopAllCoroutines();
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(DistributeSlotsAsync(list, addEntries, addToBottom, dontShowEmptyPanel));
            }
        }

        /// <summary>
        /// Distributes up the given data object in async way.
        /// Creating new slots by instatiating prefabs to the container.
        /// ShowLoader at the startup makes the slot invisible.
        /// </summary>
        IEnumerator DistributeSlotsAsync(List<TTwo> list, bool addEntries = false, bool addToBottom = true, bool dontShowEmptyPanel = false)
        {
            coroutineRunning = true;
            // Also hides the empty panel while the list is being built.
            ShowLoader(true);

            if (addEntries)
            {
                if (addToBottom)
                {
                    dataList.AddRange(list);
                    // SetupAddedEntries receives only the new items, before filtering.
                    SetupAddedEntries(list);
                }
                else
                {
                    dataList.InsertRange(0, list);
                    SetupAddedEntries(list);
                }
            }
            else
            {
                // The caller's list is assigned here, but the default FilterDataObjects replaces
                // it with a copy on the next step.
                dataList = list;
            }

            // Filtering runs after merging. Any slot whose EntryId is missing from the filtered
            // list is destroyed below, so with addEntries false the slots end up matching the
            // given list.
            dataList = FilterDataObjects();
            // Removals are collected first, because removing from entries while enumerating it
            // throws InvalidOperationException.
            List<TOne> removedSlots = new List<TOne>();
            foreach (var entry in entries)
            {
                TTwo data = dataList.Find(player => player.EntryId == entry.EntryId);
                if (data == null)
                {
                    removedSlots.Add(entry);
                }
            }

            foreach (var item in removedSlots)
            {
                entries.Remove(item);
                DisposeSlot(item);
                item.DestroyEntry();
            }

            // One item per frame spreads the instantiation cost. Items that already have a slot
            // still cost a frame.
            foreach (var d in dataList)
            {
                CreateOrUpdateSlot(d);
                yield return waitForEndOfFrame;
            }

            // Waits until every slot is placed and activated before the empty panel is decided.
            yield return StartCoroutine(SortSlots());
            ShowEmptyMessageAfterDistribution(dontShowEmptyPanel);
            // CoroutineRunning stays true for one more frame after sorting.
            StartCoroutine(FinishUpdate());
        }

        /// <summary>
        /// Sets whether the entries can be interacted with.
        /// </summary>
        public virtual void SetInteractable(bool connected)
        {
            // Kept so that slots created later get the same state (see CreateOrUpdateSlot).
            IsInteractable = connected;
            foreach (TOne slot in entries)
            {
                slot.SetInteractable(IsInteractable);
            }
        }

        protected virtual IEnumerator FinishUpdate(){
            yield return waitForEndOfFrame;
            coroutineRunning = false;
        }

        protected virtual TOne GetSlotPrefab(TTwo details)
        {
            return originalEntry;
        }

        /// <summary>
        /// find or create Entry of given datafield
        /// </summary>
        void CreateOrUpdateSlot(TTwo data)
        {
            // Data items with a duplicate EntryId reuse the first slot, so they never produce a
            // second row.
            TOne tmpEntry = entries.Find(player => player.EntryId == data.EntryId);
            if (tmpEntry == null)
            {
                // The root of the chosen prefab must carry the TOne component, or GetComponent
                // returns null here.
                GameObject instance = Instantiate<GameObject>(GetSlotPrefab(data).gameObject);
                tmpEntry = instance.GetComponent<TOne>();
                tmpEntry.UpdateEntry(data);
                tmpEntry.SetInteractable(IsInteractable);
                SetupSlot(tmpEntry);
                // No index is passed, so only the parent changes; ordering is left to SortSlots.
                SetContainerParent(tmpEntry);
                entries.Add(tmpEntry);
            }
        }

        /// <summary>
        /// returns filtered List of data fields before instatiating the prefabs.
        /// </summary>
        protected virtual List<TTwo> FilterDataObjects()
        {
            return new List<TTwo>(dataList);
        }

        /// <summary>
        /// sets the sibling index of the given object if idx is not negative.
        /// </summary>
        protected virtual void SetSiblingIdxForPlayer(GameObject go, int idx = -1)
        {
            // The default -1 keeps the current position.
            if (idx > -1)
            {
                go.transform.SetSiblingIndex(idx);
                // Re-run after every reorder, so the loader never ends up between sorted rows.
                SetLoaderAsLastSibling();
            }
        }

        /// <summary>
        /// SortSlots.
        /// </summary>
        protected IEnumerator SortSlots()
        {
            // While the object is inactive, nothing is sorted or activated.
            if (gameObject.activeInHierarchy)
            {
                // SortEntries orders the entries list; the loop below mirrors that order as
                // sibling indices, one slot per frame.
                SortEntries();

                //resort the prefabs
                for (int i = 0; i < entries.Count; i++)
                {
                    TOne slot = entries[i];
                    SetContainerParent(slot, i);
                    slot.gameObject.SetActive(true);
                    yield return waitForEndOfFrame;
                }
            }
        }

        protected abstract void SortEntries();
        protected abstract void SetupSlot(TOne slot);

        protected virtual void SetupAddedEntries(List<TTwo> ownList)
        {
        }

        protected virtual void DisposeSlot(TOne slot)
        {
        }

        /// <summary>
        /// Gets the empty panel text for the inheriting class
        /// </summary>
        /// <returns>The empty panel text.</returns>
        protected virtual string GetEmptyPanelText()
        {
            return null;
        }

        /// <summary>
        /// Shows the empty message after distribution. Color, text, etc. can be set in each inheriting class.
        /// If no entries are found, show should be shown. And the loader animation only should be visible even
        /// if the corresponding flag is set.
        /// </summary>
        /// <param name="dontShowEmptyPanel">If set to <c>true</c> don't show empty panel.</param>
        protected virtual void ShowEmptyMessageAfterDistribution(bool dontShowEmptyPanel = false)
        {
            // The panel appears only when it is not suppressed and no slot exists.
            ShowEmptyListPanel(!dontShowEmptyPanel && entries.Count == 0);
            // When the panel is suppressed the loader stays on; otherwise it is hidden.
            ShowLoader(dontShowEmptyPanel);
        }

        /// <summary>
        /// Shows the empty list panel.
        /// </summary>
        /// <param name="show">If set to <c>true</c> show.</param>
        void ShowEmptyListPanel(bool show)
        {
            if (emptyMessagePanel != null)
            {
                emptyMessagePanel.SetActive(show);
                string msg = GetEmptyPanelText();
                // A null or empty text leaves whatever the text component already shows.
                if (emptyMessageText != null && !string.IsNullOrEmpty(msg))
                {
                    emptyMessageText.text = msg;
                }
            }
        }

        void SetContainerParent(TOne slot,int idx=-1){
            // The parent comes from the prefab chosen for this slot's data, so different prefabs
            // can fill different containers.
            Transform copyFrom = GetSlotPrefab(slot.DataObject).gameObject.transform.parent;
            if (copyFrom != slot.gameObject.transform.parent)
            {
                // worldPositionStays is false so the slot takes the container's local layout;
                // scale is then forced back to 1.
                slot.gameObject.transform.SetParent(copyFrom, false);
                slot.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            SetSiblingIdxForPlayer(slot.gameObject, idx);
        }

        /// <summary>
        /// Show the animation when loader is active
        /// </summary>
        public void ShowLoader(bool show)
        {
            if (loaderAnimation!=null)
            {
                loaderAnimation.SetActive(show);

                // The loader and the empty panel are never shown together.
                if(show && emptyMessagePanel != null) {
                    emptyMessagePanel.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance has loader same parent than entries.
        /// </summary>
        /// <returns><c>true</c> if this instance has loader same parent than entries; otherwise, <c>false</c>.</returns>
        bool HasLoaderSameParentThanEntries(){
            // False whenever either the loader or the template is unset.
            return loaderAnimation!=null && originalEntry!=null && loaderAnimation.transform.parent==originalEntry.gameObject.transform.parent;
        }

        /// <summary>
        /// Sets the loader as last sibling. Avoids that the loader is in the middle 
        /// of the sorted list if there are some active childs instantiated when loading.
        /// </summary>
        void SetLoaderAsLastSibling(){
            if (HasLoaderSameParentThanEntries())
            {
                loaderAnimation.transform.SetAsLastSibling();
            }
        }
    }
}
