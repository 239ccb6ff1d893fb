/*
 * Contract for a control showing a host's details. Most values are write-only setters pushed in
 * from outside, the server name is exposed as its text box, and events request a new displayable
 * object or removal of the host from the domain.
 */
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface IHostInfoControl
    {
        event DataEventHandler<DisplayableObjectType> NewDisplayableObjectRequested;
        event System.EventHandler                      RemoveHostFromDomain;

        bool              IsHostDeletableFromDomain { set; }
        string            ServerVersion { set; }
        TextBox           ServerName { get; }
        string            ClientVersion { set; }
        string            DriverPackVersion { set; }
        SHostStatus       HostStatus { set; }
        string            LicenseStatus { set; }
    }
}
