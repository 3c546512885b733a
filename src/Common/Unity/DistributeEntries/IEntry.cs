using UnityEngine;

namespace Common.Unity.DistributeEntries
{
    /// <summary>The shown entry (a prefab instance) of one data object of DistributeEntriesAsync.</summary>
    public interface IEntry<T> where T : IEntryDataObject
    {
        /// <summary>
        /// Named like Unity's Component.gameObject, so a MonoBehaviour satisfies it directly.
        /// </summary>
        GameObject gameObject { get; }

        string EntryId { get; }

        T DataObject { get; }

        void UpdateEntry(T dataObject);

        void DestroyEntry();

        void SetInteractable(bool connected);
    }
}
