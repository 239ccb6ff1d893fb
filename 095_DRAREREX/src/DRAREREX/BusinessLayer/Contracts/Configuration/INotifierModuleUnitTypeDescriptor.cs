namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Descriptor for type of notifier module.
    /// </summary>
    public interface INotifierModuleUnitTypeDescriptor : IUnitTypeDescriptor
    {
        /// <summary>
        /// Gets recipients of mail notification.
        /// </summary>
        string[] Recipients { get; }
    }
}
