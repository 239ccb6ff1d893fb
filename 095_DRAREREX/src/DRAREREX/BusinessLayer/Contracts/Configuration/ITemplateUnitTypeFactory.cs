namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using Norvivio.Bl.Config;
    using System.ComponentModel;

    /// <summary>
    /// Unit factory for template.
    /// </summary>
    public interface ITemplateUnitTypeFactory: IUnitFactory, INotifyPropertyChanged
    {
        /// <summary>
        /// Creates template unit.
        /// </summary>
        /// <param name="displayName">Template name.</param>
        Unit Create(string displayName);
    }
}
