namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Members have implicit values 0, 1 and 2, so reordering them changes those values.
    /// </summary>
    public enum ChangeAction
    {
        Add,
        Remove,
        Changed
    }
}
