/*
 * Adapts a domain common device by building a legacy common device through LegacyComponentsFactory
 * and forwarding identity, state and activation to it. SetComponent replaces the inner device,
 * unsubscribing from and disposing the previous one first. It then raises ComponentChanged
 * followed by IsActivatedChanged. The inner device's IsActivatedChanged is relayed as this
 * adapter's IsActivatedChanged. Dispose returns early while IsDisposed is true, which includes
 * having no inner device.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public class CommonDeviceAdapter : ICommonDeviceAdapter, IDisposable
    {
        public CommonDeviceAdapter(Norvivio.Bl.Domain.CommonDevice component, IRootContainer root)
        {
            Root = root;
            SetComponent(component);
        }

        public ComponentType Type => ComponentType.CommonDevice;
        /// <summary>
        /// Derived from IsActivated, not from Enabled.
        /// </summary>
        public ComponentState State => IsActivated ? ComponentState.Enabled : ComponentState.Disabled;
        public ICommonDevice CommonDevice { get; private set; }
        public IEquipmentHolder Equipment => CommonDevice.Equipment;
        public void SetComponent(Norvivio.Bl.Domain.CommonDevice component)
        {
            // The old device is detached and disposed before the new one is built, so its events
            // stop reaching this adapter.
            unsubscribeFromComponent();
            var commDev = LegacyComponentsFactory.CreateCommonDevice(component, Root);
            CommonDevice = commDev;
            commDev.IsActivatedChanged += component_IsActivatedChanged;
            onComponentChanged();
        }

        public int BufferSize => 0;

        public bool BufferEnabled => false;

        private void unsubscribeFromComponent()
        {
            // Null on the first call, which comes from the constructor.
            if (CommonDevice == null)
                return;
            CommonDevice.IsActivatedChanged -= component_IsActivatedChanged;
            CommonDevice.Dispose();
        }

        private void component_IsActivatedChanged(object sender, EventArgs e)
        {
            onActivatedChanged();
        }

        private void onComponentChanged()
        {
            CallHelper.Call(this, ComponentChanged);
            onActivatedChanged();
        }

        private void onActivatedChanged()
        {
            CallHelper.Call(this, IsActivatedChanged);
        }

        public event EventHandler ComponentChanged;
        public event EventHandler DisplayNameChanged;
        public event EventHandler IsActivatedChanged;

        public string Domain => Root.DomainName;
        public string DisplayIdWithName => Identity.DisplayIdWithName;
        public DisplayId DisplayId => Identity.DisplayId;
        public string DisplayName => Identity.DisplayName;
        public string Name => Identity.Name;
       
        /// <summary>
        /// Identity and the name properties read through the current inner device, so they follow
        /// each SetComponent.
        /// </summary>
        public IComponentIdentity Identity => CommonDevice.Identity;
        /// <summary>
        /// Having no inner device counts as disposed.
        /// </summary>
        public bool IsDisposed => CommonDevice?.IsDisposed ?? true;
        public bool Enabled => CommonDevice.Enabled;
        public bool IsActivated => CommonDevice.IsActivated;
        public IRootContainer Root { get; }
        
        public string NodeName => CommonDevice.NodeName;
        
        #region Not supported features
        /// <summary>
        /// Always empty for common devices.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<string> GroupIds => Array.Empty<string>();
        #endregion
        
        
        public void Dispose()
        {
            if (IsDisposed)
                return;
            unsubscribeFromComponent();
        }
    }
}
