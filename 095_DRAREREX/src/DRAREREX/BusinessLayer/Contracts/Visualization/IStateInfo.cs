using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.BusinessLayer.Contracts.Visualization
{
    /// <summary>
    /// One state of a device, by the name its visualizations key their event forms with.
    /// </summary>
    public interface IStateInfo : IFriendlyNamedObject, IUIAHelpTextSupport
    {
        string Name { get; }

        ProcessingTypes ProcessingType { get; }
    }
}
