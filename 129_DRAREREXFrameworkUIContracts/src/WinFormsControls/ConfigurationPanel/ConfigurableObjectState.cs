namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    /// <summary>
    /// How the tree shows an object while edits are pending. Adding and Removing mark changes that
    /// have not been applied yet.
    /// </summary>
    public enum ConfigurableObjectState
    {
        Removing,
        Adding,
        Normal,

        // Another generation's names for the same value, for their callers (111 RootConfigurableObject, BaseUnitConfigurableObject,
        // ArchiveColorValidator and the other nodes that skip siblings marked for removal)
        Delete = Removing,
        Removed = Removing,

        // The older generation's names, for their callers (111): the same value where the name plainly means it,
        // else a value of their own.
        Deleted = Removing,
        Deleting = Removing,
        ForRemoving = Removing,
        MarkedToRemoval = Removing,
        ReadyForRemoving = Removing,
        ToBeRemoved = Removing,
        Added = Adding,
        AddingObject = Adding,
        Created = Adding,
        Creating = Adding,
        Creation = Adding,
        ForAdding = Adding,
        New = Adding,
        NewObject = Adding,
        NewlyCreated = Adding,
        Default = Normal,
        NotChanged = Normal,
        Unchanged = Normal,
        Active = 3,
        AddedToDeleting = 4,
        Applied = 5,
        BoundReady = 6,
        Changed = 7,
        ChangedNew = 8,
        ChangesApplied = 9,
        ChangesPending = 10,
        Critical = 11,
        DeletingException = 12,
        Deserialized = 13,
        Error = 14,
        Modified = 15,
        NewlyCreatedAndDeleted = 16,
        NotDefined = 17,
        NotLoaded = 18,
        RemovedNew = 19,
        Saved = 20,
        Unknown = 21
    }
}
