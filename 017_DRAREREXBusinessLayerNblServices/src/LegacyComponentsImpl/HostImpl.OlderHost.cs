using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    /// <summary>
    /// The older host node's members (IHost.OlderHost.cs): the licence client and product type are the domain's licence
    /// service's; the server changes recognizer lists and the web server through its configuration units, and a node
    /// here belongs to no domain of the older model.
    /// </summary>
    public partial class HostImpl
    {
        private LicenseServiceClient _licenseServiceClient;

        public ILicenseServiceClient LicenseServiceClient
        {
            get { return _licenseServiceClient ?? (_licenseServiceClient = new LicenseServiceClient(_root.License)); }
        }

        public IHostFaceSearcher FaceSearcher => throw new NotSupportedException();

        public IHostLPRSearcher LPRSearcher => throw new NotSupportedException();

        public Drarerex.Ngp.BusinessLayer.Configuration.IConfigurable WebServerEx => throw new NotSupportedException();

        public IDomain Domain => throw new NotSupportedException();

        public ProductType GetProductType() => _root.License.ProductType;
    }

    /// <summary>
    /// The domain's licence as a host's licence client: its service status, told again each time the licence tells its
    /// status changed.
    /// </summary>
    internal class LicenseServiceClient : ILicenseServiceClient
    {
        private readonly ILicense _license;
        private EventHandler<LicenseServiceStatusArgs> _changed;

        public LicenseServiceClient(ILicense license)
        {
            _license = license;
        }

        public Norvivio.Bl.License.LicenseServiceStatus LicenseServiceStatus => _license.ServiceStatus;

        public event EventHandler<LicenseServiceStatusArgs> LicenseServiceStatusChanged
        {
            add
            {
                if (_changed == null)
                    _license.LicenseStatusChanged += license_LicenseStatusChanged;
                _changed += value;
            }
            remove
            {
                _changed -= value;
                if (_changed == null)
                    _license.LicenseStatusChanged -= license_LicenseStatusChanged;
            }
        }

        private void license_LicenseStatusChanged(object sender, DRAREREX.Framework.Utility.DataEventArgs<(Norvivio.Bl.Events.LicenseServiceEvent.Types.Status info, Norvivio.Bl.Events.LicenseServiceEvent.ValueOneofCase? restriction)> e)
        {
            _changed?.Invoke(this, new LicenseServiceStatusArgs(_license.ServiceStatus));
        }
    }
}
