namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using Norvivio.Bl.Config;
    using System.ComponentModel;

    /// <summary>
    /// Unit factory for script.
    /// </summary>
    public interface IScriptUnitFactory: IUnitFactory, INotifyPropertyChanged
    {
        /// <summary>
        /// Creates script unit.
        /// </summary>
        /// <param name="displayName">Script name.</param>
        /// <param name="enabled">A value indicating whether script is enabled.</param>
        /// <param name="sourceType">Type of source of the script along with its body.</param>
        /// <param name="body">The body of the script.</param>
        /// <param name="path">Path of the script file along with its body.</param>
        Unit Create(string displayName, bool enabled, int sourceType, string body = null, string path = null);
    }
}
