namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Members have implicit values 0, 1 and 2, so reordering them changes those values.
    /// </summary>
    public enum ChangeAction
    {
        Add,
        Remove,
        Changed,
        // The main form's names (046 Controllers/MainFormController) for a failed add and remove
        Added = Add,
        Removed = Remove
    }
}
