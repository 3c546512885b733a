namespace Common.Unity.DistributeEntries
{
    /// <summary>The data of one row of a list of DistributeEntriesAsync; rows and entries match by EntryId.</summary>
    public interface IEntryDataObject
    {
        /// <summary>
        /// Must be unique within one list, since entries match rows by it.
        /// </summary>
        string EntryId { get; }
    }
}
