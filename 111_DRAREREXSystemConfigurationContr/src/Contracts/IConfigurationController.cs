using global::System;
using global::System.ComponentModel;
using global::System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Contracts
{
    /// <summary>
    /// A configuration tab's controller, as the system toolbar controllers (171, 046) open, apply and close it.
    /// </summary>
    public interface IConfigurationController : IController, ISupportEditingStatus, IDisposable
    {
        event DataEventHandler<IUnitTypeDescriptor> HostObjectSelected;

        /// <summary>
        /// The host of the given name was lost while the tab worked with it (171 SystemToolbarController passes it on).
        /// </summary>
        event DataEventHandler<string> ConnectionToHostLost;

        IConfigurationDialog View { get; }

        ConfigurationTabs TabId { get; }

        bool IsLoadInitialized { get; }

        IObservable<bool> InProgress { get; }

        Task Apply();

        void Cancel();

        void AfterApply(AsyncCompletedEventArgs args);

        void SelectObjectByUid(string uid, DisplayableObjectType? parentType = null);
    }

    /// <summary>
    /// The devices tab's controller: it also asks for the archives tab.
    /// </summary>
    public interface IDeviceConfigurationController : IConfigurationController
    {
        event EventHandler OpenArchiveDialogRequest;
    }
}
