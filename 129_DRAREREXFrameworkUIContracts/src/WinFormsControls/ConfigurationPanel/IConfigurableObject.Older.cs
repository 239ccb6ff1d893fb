namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System;

    /// <summary>
    /// What the older devices tab's controllers (111 UnattachedIpDevicesGroupController, SameCameraController) read of
    /// a node: the node as it is shown, its children as they come and go, whether it may make children, the IP device
    /// it stands for, and its reset and read-back of the device's settings.
    /// </summary>
    public partial interface IConfigurableObject
    {
        IDisplayableObject DisplayableObject { get; }

        event EventHandler ChildCreationAvailabilityChanged;

        event DRAREREX.Framework.Utility.DataEventHandler<IConfigurableObject> ChildAdded;

        event DRAREREX.Framework.Utility.DataEventHandler<IConfigurableObject> ChildRemoved;

        garvito.ngp.BusinessLayer.IIpDevice GetIpDevice();

        /// <summary>
        /// Whether the node's settings were put back to their defaults (with the device's equipment, for
        /// WasEquipmentReset) since they were last applied.
        /// </summary>
        bool WasResetToDefault { get; }

        bool WasEquipmentReset { get; }

        void ResetToDefault(bool resetEquipment);

        /// <summary>
        /// Reads the device's settings back before they are changed (asking the user first when needToAsk is set).
        /// </summary>
        void RequestRemoteSettings(bool needToAsk);
    }
}
