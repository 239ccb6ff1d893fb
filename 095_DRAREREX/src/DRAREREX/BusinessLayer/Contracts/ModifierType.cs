namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// NAN is the first member and therefore the default value.
    /// </summary>
    public enum ModifierType
    {
        NAN,
        First,
        Second,
        Third
    }
}
