/*
 * Property-grid descriptor for embedded storage settings. It passes a HostableSettingOrderer to
 * the sorted base class for property ordering and builds its descriptors in the constructor.
 */
using System.Drawing.Design;

using Drarerex.Ngp.BusinessLayer.Configuration;

using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors.Orderers;


namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public sealed class EmbeddedStorageTypeDescriptor : SortedSettingsTypeDescriptor
    {
        public EmbeddedStorageTypeDescriptor(ISettings settingsObject)
            : base(settingsObject, new HostableSettingOrderer())
        {
            InitializePropertyDescriptors();
        }
    }
}
