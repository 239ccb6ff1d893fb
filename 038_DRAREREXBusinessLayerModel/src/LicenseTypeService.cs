using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norvivio.Bl.License;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// Which of the client's features the main domain's licence allows: the product edition decides most of them, the
    /// licensed feature list the rest. A licence that cannot be read allows none of them.
    /// </summary>
    public class LicenseTypeService : ILicenseTypeService
    {
        private readonly IRootCollection _rootCollection;
        private ILicense _license;
        private ProductType _productType = ProductType.PtUnknown;
        private Dictionary<LicensedFeatureType, int> _features = new Dictionary<LicensedFeatureType, int>();

        private ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        public LicenseTypeService(IRootCollection rootCollection)
        {
            _rootCollection = rootCollection;
        }

        public event EventHandler LicenseTypeChanged;

        public async Task InitializeAsync()
        {
            _license = _rootCollection.MainRoot?.License;
            if (_license == null)
                return;

            _license.LicenseRestrictionsChanged += license_LicenseRestrictionsChanged;
            await Task.Run(update).ConfigureAwait(false);
        }

        private bool isPro => _productType == ProductType.PtObvetixNextPro || isEnterprise;

        private bool isEnterprise => _productType == ProductType.PtObvetixNextEnterprise || _productType == ProductType.PtObvetixNextUnified;

        public bool IsCrossOneLineAvailable => isPro;
        public bool IsMultiDomainConnectionAvailable => isEnterprise;
        public bool IsMultiServerConnection => isPro;
        public bool IsMacrosAvailable => isPro;
        public bool IsVideoWallAvailable => isEnterprise;
        public bool IsLDAPAvailable => isEnterprise;
        public bool IsArchiveReplicationAvailable => isEnterprise;
        public bool IsFaceAndLPRSearchAvailable => isPro;
        public bool IsVMDASearchAvailable => isPro;
        public bool IsTimeCompressorAvailable => isPro;
        public bool IsTagNTrackAvailable => _features.ContainsKey(LicensedFeatureType.TagAndTrackPro);
        public bool IsStorageVolumeEncryptionAvailable => isEnterprise;
        public bool IsStorageVolumeProtectionAvailable => isEnterprise;

        public void Dispose()
        {
            if (_license != null)
                _license.LicenseRestrictionsChanged -= license_LicenseRestrictionsChanged;
        }

        private void update()
        {
            try
            {
                _productType = _license.ProductType;
                _features = _license.GetLicensedFeatures() ?? new Dictionary<LicensedFeatureType, int>();
            }
            catch (Exception exception)
            {
                Log.Warn(exception, "The licence of the main domain could not be read: no licensed feature is available");
                _productType = ProductType.PtUnknown;
                _features = new Dictionary<LicensedFeatureType, int>();
            }
        }

        private void license_LicenseRestrictionsChanged(object sender, EventArgs e)
        {
            update();
            CallHelper.Call(this, LicenseTypeChanged);
        }
    }
}
