namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using Norvivio.Bl.Config;
    using System.ComponentModel;

    /// <summary>
    /// Unit factory for plugin.
    /// </summary>
    public interface IPluginUnitFactory : IUnitFactory, INotifyPropertyChanged
    {
        /// <summary>
        /// Creates plugin unit.
        /// </summary>
        /// <param name="displayName">Plugin name.</param>
        /// <param name="moduleName">Name of module.</param>
        /// <param name="type">Plugin type.</param>
        Unit Create(string displayName, string moduleName, int type);
    }
}
