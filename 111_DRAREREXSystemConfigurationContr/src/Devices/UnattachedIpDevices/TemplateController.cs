/*
 * Builds a list of template cameras for a found-device filter and tracks which template the user
 * has selected. The constructor turns the host unit's DeviceIpint child units into a sorted stream
 * of TemplateItem objects and passes it to the filter. It also listens for the filter's
 * TemplateSelected event, which updates the current template and raises TemplateChanged. Dispose
 * clears the filter's templates and detaches the handler.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices
{
    using global::System;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using Configurator = DRAREREX.BusinessLayer.Contracts.Configurator;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
    using DRAREREX.Framework.Utility;

    using DynamicData;
    using DynamicData.Aggregation;
    using DynamicData.Binding;

    public class TemplateController : IDisposable
    {
        private readonly IFoundDeviceFilter _deviceFilter;
        private ITemplateItem _template;

        private readonly FriendlyNamedObjectComparer _comparer = new FriendlyNamedObjectComparer();

        public TemplateController(IUnitTypeDescriptor hostUnit, IFoundDeviceFilter deviceFilter)
        {
            IUnitTypeDescriptor hostUnitController = Guard.ArgumentNotNull(hostUnit, nameof(hostUnit));
            _deviceFilter = Guard.ArgumentNotNull(deviceFilter, nameof(deviceFilter));
            _template = null;
            deviceFilter.TemplateSelected += deviceFilter_TemplateSelected;
            // Every DeviceIpint unit is cast to IIpDeviceUnitTypeDescriptor, and the items are
            // ordered by comparing their cameras with FriendlyNamedObjectComparer, using 100 as
            // the reset threshold.
            var templates = hostUnitController
                .WhenUnitsChanged(unit => unit.Type == Configurator.UnitType.DeviceIpint)
                .Transform(unit => (ITemplateItem)new TemplateItem((IIpDeviceUnitTypeDescriptor)unit))
                .Sort(
                    new ExpressionComparer<ITemplateItem>((x, y) => _comparer.Compare(x.Camera, y.Camera)),
                    SortOptimisations.IgnoreEvaluates,
                    100);
            deviceFilter.SetTemplates(templates);
        }

        public event EventHandler TemplateChanged;

        public IIpDeviceUnitTypeDescriptor TemplateCamera => _template?.Camera;

        /// <summary>
        /// With no template selected, every device matches. Otherwise vendor and model must both
        /// match ignoring case, so a template of VendorA/M1 matches data VENDORA/m1 but not
        /// VendorA/M2.
        /// </summary>
        public bool MatchesTemplate(IDiscoveredIpDeviceData data)
        {
            return TemplateCamera == null ||
                   string.Equals(data.Vendor, TemplateCamera.Vendor, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(data.Model, TemplateCamera.Model, StringComparison.OrdinalIgnoreCase);
        }

        public void Dispose()
        {
            // Clearing the templates here leaves the filter without a list from a disposed
            // controller.
            _deviceFilter.ClearTemplates();
            _deviceFilter.TemplateSelected -= deviceFilter_TemplateSelected;
            _template = null;
        }

        private void deviceFilter_TemplateSelected(object sender, DataEventArgs<ITemplateItem> e)
        {
            // Comparing by reference means that reselecting the same item raises no event. A null
            // selection clears the template, which makes MatchesTemplate accept everything.
            if (_template == e.Data)
            {
                return;
            }

            _template = e.Data;
            this.Call(TemplateChanged);
        }
    }
}
