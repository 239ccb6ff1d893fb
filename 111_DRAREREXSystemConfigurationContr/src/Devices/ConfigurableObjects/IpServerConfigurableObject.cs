/*
 * Presents an IP server unit in the configuration panel with a fixed image key prefix and
 * unconditional editing, and refreshes its editing status after the base apply.
 */
#region Using Directives

using System.Threading.Tasks;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

#endregion

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class IpServerConfigurableObject : BaseUnitConfigurableObject<IIpDeviceUnitTypeDescriptor>
    {
        public IpServerConfigurableObject(IIpDeviceUnitTypeDescriptor ipServerUnit)
            : base(ipServerUnit, DisplayableObjectType.IpServer)
        {
        }

        public override string ImageKeyPrefix
        {
            // The key joins the IpServer enum name with ImageListSubKey.
            get { return DisplayableObjectType.IpServer + ImageListSubKey; }
        }

        public bool IsEditAllowed
        {
            get { return true; }
        }

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            await base.ProcessApplyChanges(progressTracker);
            // The status is refreshed only after the base apply has finished.
            UpdateEditingStatus();
        }
    }
}
