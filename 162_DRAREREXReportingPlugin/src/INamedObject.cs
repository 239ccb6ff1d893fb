namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// An object shown in a selection tree by its id and name.
    /// </summary>
    public interface INamedObject
    {
        string Id { get; }

        string Name { get; }
    }

    /// <summary>
    /// A named object grouped under a parent in a selection tree.
    /// </summary>
    public interface IChildNamedObject : INamedObject
    {
        INamedObject Parent { get; set; }
    }
}
