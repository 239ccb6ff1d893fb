namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// A text event source unit; it saves its camera links with itself and shows their editing status as its own.
    /// </summary>
    public interface ITextEventSourceUnitTypeDescriptor : IUnitTypeDescriptor
    {
    }

    /// <summary>
    /// The link of a text event source to the camera its text is shown on (camera, position, opacity, key words).
    /// </summary>
    public interface ICameraToTextSourceLinkUnitTypeDescriptor : IUnitTypeDescriptor
    {
    }
}
