using global::System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.System.Configuration.Contracts.Devices
{
    /// <summary>
    /// The editor of the object selected in the devices tree (SelectedObjectController and its kinds).
    /// </summary>
    public interface ISelectedObjectController : IDisposable
    {
        event DataEventHandler<IConfigurableObject> SelectObjectRequested;

        event DataEventHandler<Tuple<string, ICommand>> ChangeCommandRequested;

        IConfigurableObject SelectedConfigurableObject { get; }

        bool IsStarted { get; }

        void Start();

        void Stop();

        void Update();

        void Refresh();
    }

    /// <summary>
    /// Sets up the devices dialog's panels for the selected object (DefaultViewTuner and its kinds).
    /// </summary>
    public interface IViewTuner
    {
        void ProcessDeviceSelection();
    }

    /// <summary>
    /// The domain node's descriptor (DomainTypeDescriptor); the domain node reads and writes its name through it.
    /// </summary>
    public interface IDomainTypeDescriptor
    {
        string DisplayName { get; set; }
    }
}
