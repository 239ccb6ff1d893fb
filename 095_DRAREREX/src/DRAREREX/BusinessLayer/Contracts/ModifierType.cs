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
        Third,

        // The callers' names for the same values: the search zoom's three steps, and the
        // fallbacks that ask for no step (the zoom then keeps its current step).
        Minimized = First,
        Maximized = Second,
        Full = Third,
        NoneRequired = NAN,
        Unspecified = NAN,
        OwnOrSearchTree = NAN,
        Substitution = NAN,
        VideoMode = NAN
    }
}
