namespace DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices
{
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
    using DRAREREX.Framework.UI.LocalizableResources;

    /// <summary>
    /// Wraps a camera unit so that it can be listed as a template choice.
    /// </summary>
    public class TemplateItem : ITemplateItem
    {
        private const string STRING_FORMAT = "{0} {1} {2}";

        public TemplateItem(IIpDeviceUnitTypeDescriptor camera)
        {
            Camera = camera;
        }

        /// <summary>
        /// Set only by the constructor and may be null.
        /// </summary>
        public IIpDeviceUnitTypeDescriptor Camera { get; private set; }

        /// <summary>
        /// A null camera shows the localized "template not selected" text. Otherwise the text is
        /// the vendor, model and DisplayIdWithName separated by single spaces.
        /// </summary>
        public override string ToString()
        {
            if (Camera == null)
            {
                return StringResources.DeviceConfigurationDialog_FoundDeviceFilter_TemplateNotSelected;
            }
            else
            {
                return string.Format(STRING_FORMAT, Camera.Vendor, Camera.Model, Camera.DisplayIdWithName);
            }
        }
    }
}
