/*
 * Exposes a host choice as a string-typed property for property-grid editing, mapping host names
 * to host objects. The name map is built from the supplied list, and each rebuild recomputes the
 * attribute set, because editability depends on the host count. When the property is editable,
 * HostTypeConverter is attached so the editor offers the names. SetValue resolves the chosen name
 * back to a host, and GetValue returns the selected host's name or an empty string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public class DiscoveredIpDeviceHostPropertyDescriptor : PropertyDescriptor
    {
        #region Fields

        /// <summary>
        /// Replaced whole by updateAttributeList after each host-list update.
        /// </summary>
        private AttributeCollection _attributes;
        private IHost                 _selectedHost;
        private bool                  _canBeCreated;

        /// <summary>
        /// Keys are host names; Dictionary.Add throws ArgumentException on a duplicate name.
        /// </summary>
        private readonly IDictionary<string,IHost> _hostNameCollection = new Dictionary<string, IHost>();

        #endregion

        #region ctor

        public DiscoveredIpDeviceHostPropertyDescriptor(IList<IHost> hostCollection, bool canBeCreated):base("Host",null)
        {
            Framework.BaseUtils.Guard.ArgumentNotNull(hostCollection, "hostCollection");

            _canBeCreated = canBeCreated;
            UpdateHostNameCollection(hostCollection);

            updateAttributeList();
        }

        #endregion

        #region public properties

        public IHost SelectedHost
        {
           get { return _selectedHost;}
        }

        public ICollection<string> HostNameCollection
        {
            get { return _hostNameCollection.Keys; }
        }

        #endregion

        #region Overrides
        
        public override AttributeCollection Attributes
        {
            get { return _attributes; }
        }

        public override bool IsReadOnly
        {
            get
            {
                // For example, creation allowed with zero hosts gives true, and creation
                // disallowed with three hosts also gives true.
                return !(_canBeCreated && HostNameCollection.Count > 0);
            }
        }
        
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
        
        public override bool CanResetValue(object component)
        {
            return false;
        }
        
        public override Type ComponentType
        {
            // GetValue and SetValue ignore their component argument because the selection is kept
            // in this descriptor.
            get { return null; }
        }
        
        public override Type PropertyType
        {
            get { return typeof (string); }
        }
        
        public override void ResetValue(object component)
        {
            // After a reset GetValue reports an empty string.
            _selectedHost = null;
        }
        
        public override object GetValue(object component)
        {
            if (_selectedHost == null)
            {
                return string.Empty;
            }

            return _selectedHost.Name;
        }

        public override void SetValue(object component, object value)
        {
            // A non-string value becomes null through the as cast and clears the selection, just
            // as an empty string does.
            var tmp = value as string;

            if (string.IsNullOrEmpty(tmp))
            {
                _selectedHost = null;
                return;
            }

            // For an unknown name TryGetValue writes null, so the previous selection is cleared
            // rather than kept.
            _hostNameCollection.TryGetValue(tmp, out _selectedHost);
        }

        #endregion

        
        #region public methods

        public void UpdateHostNameCollection(IList<IHost> hostCollection)
        {
            Framework.BaseUtils.Guard.ArgumentNotNull(hostCollection, "hostCollection");

            // The selected host is not cleared here, so it can still point to a host that is no
            // longer in the map.
            _hostNameCollection.Clear();

            foreach(var host in hostCollection)
            {
                // Names must be unique and non-null; a duplicate or null name throws from Add,
                // leaving the map partly filled.
                _hostNameCollection.Add(host.Name, host);            
            }

            updateAttributeList();
        }

        #endregion

        #region private methods

        private void updateAttributeList()
        {
            var list = new List<Attribute>();

            // Editable case: attach the converter that offers host names, plus a description and
            // the manual-adjustment marker.
            if (!IsReadOnly)
            {
                list.Add(new TypeConverterAttribute(typeof (HostTypeConverter)));
                list.Add(new DescriptionAttribute(Framework.UI.LocalizableResources.StringResources.DiscoveredIpDeviceHostPropertyDescriptor_Description));
                list.Add(new BusinessLayer.NGP.NeedManualAdjustmentAttribute(Framework.UI.LocalizableResources.StringResources.DiscoveredIpDeviceHostPropertyDescriptor_NeedAdjustmentReason));
            }
            else
            {
                // Read-only case: the description explains why, either the device cannot be
                // created or no hosts are available.
                if (!_canBeCreated)
                {
                    list.Add(new DescriptionAttribute(Framework.UI.LocalizableResources.StringResources.DiscoveredIpDeviceHostPropertyDescriptor_DescriptionForUnsupportedDevice));
                }
                else if (_hostNameCollection.Count <= 0)
                {
                    list.Add(new DescriptionAttribute(Framework.UI.LocalizableResources.StringResources.DiscoveredIpDeviceHostPropertyDescriptor_DeviceCanNotCreate_Description));
                }
            }

            // The display name is added in every case.
            list.Add(new DisplayNameAttribute(Framework.UI.LocalizableResources.StringResources.DiscoveredIpDeviceHostPropertyDescriptor_DisplayName));

            _attributes = new AttributeCollection(list.ToArray());
        }

        #endregion
    
    
    }
}
