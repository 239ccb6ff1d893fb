/*
 * Lists the states a configurable object can be in, with a further set of named states at fixed
 * numbers.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    public enum ConfigurableObjectState
    {
        /// <summary>
        /// Removing, Adding and Normal take the implicit values 0, 1 and 2, so the explicit
        /// numbering from Active = 3 upward continues without a clash.
        /// </summary>
        Removing,
        Adding,
        Normal,

        // The older generation's values of their own, for their callers (111)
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
