namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// The type of a device as its integration names it; types are equal by Name.
    /// </summary>
    public interface IDeviceType : IFriendlyNamedObject
    {
        string Name { get; }
    }
}
