using global::System;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject
{
    /// <summary>
    /// A server node of the devices tree (NodeConfigurableObject).
    /// </summary>
    public interface INodeConfigurableObject : IConfigurableObject
    {
    }

    /// <summary>
    /// A camera of the devices tree (CameraConfigurableObject).
    /// </summary>
    public interface ICameraConfigurableObject : IConfigurableObject
    {
        event EventHandler OverlayTextSettingsChanged;

        IIpDeviceUnitTypeDescriptor IpDeviceUnit { get; }

        IVideoSourceUnitTypeDescriptor VideoSourceUnit { get; }

        IObservable<ICameraAdapter> Camera { get; }

        bool IsEditAllowed { get; }

        bool IsPrivacyMaskActive { get; set; }

        bool IsOverlayTextActive { get; set; }

        bool BelongsToIpServer { get; }

        IOverlayTextSettings OverlayTextSettings { get; }

        /// <summary>
        /// The descriptor of the camera's stream settings (111 SameCameraController copies changes made in it).
        /// </summary>
        ICameraStreamTypeDescriptor StreamDescriptor { get; }

        /// <summary>
        /// Set by CameraController from its privacy mask and overlay text editors.
        /// </summary>
        new DRAREREX.Framework.UI.Utility.EditingStatus EditingStatus { get; set; }
    }

    /// <summary>
    /// A host of the devices tree, attached or not (InactiveHostConfigurableObject, HostConfigurableObject).
    /// </summary>
    public interface IBaseHostConfigurableObject : IConfigurableObject
    {
        /// <summary>
        /// The domain the host belongs to (the detectors and programming tabs add units through its root).
        /// </summary>
        string Domain { get; }
    }

    public interface IHostConfigurableObject : IBaseHostConfigurableObject
    {
    }

    /// <summary>
    /// A device's component in the devices tree (ComponentConfigurableObject).
    /// </summary>
    public interface IComponentConfigurableObject : IConfigurableObject
    {
        /// <summary>
        /// The camera the component is to be linked to (a component dropped on a camera).
        /// </summary>
        garvito.ngp.BusinessLayer.ICamera SelectedCamera { set; }
    }
}
