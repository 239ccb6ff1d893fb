using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Moq;
using Norvivio.Bl.License;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.Model;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// The client's licensed features follow the main domain's licence: its edition, and its feature list for
    /// Tag&amp;Track; a licence that cannot be read (as the server stand-in's, which always refuses) allows none.
    /// </summary>
    public class LicenseTypeServiceTests
    {
        private static async Task<LicenseTypeService> serviceFor(Mock<ILicense> license)
        {
            var root = new Mock<IRootContainer>();
            root.Setup(r => r.License).Returns(license.Object);
            var roots = new Mock<IRootCollection>();
            roots.Setup(r => r.MainRoot).Returns(root.Object);
            var service = new LicenseTypeService(roots.Object);
            await service.InitializeAsync();
            return service;
        }

        [Test]
        public async Task EditionDecidesTheFeatures_AndAnUnreadableLicenceAllowsNone()
        {
            var license = new Mock<ILicense>();
            license.Setup(l => l.ProductType).Returns(ProductType.PtObvetixNextPro);
            license.Setup(l => l.GetLicensedFeatures()).Returns(new Dictionary<LicensedFeatureType, int> { { LicensedFeatureType.TagAndTrackPro, 1 } });
            var pro = await serviceFor(license);
            Assert.That(pro.IsMacrosAvailable && pro.IsTimeCompressorAvailable && pro.IsTagNTrackAvailable, Is.True);
            Assert.That(pro.IsMultiDomainConnectionAvailable || pro.IsVideoWallAvailable || pro.IsStorageVolumeProtectionAvailable, Is.False);

            license.Setup(l => l.ProductType).Returns(ProductType.PtObvetixNextEnterprise);
            license.Setup(l => l.GetLicensedFeatures()).Returns(new Dictionary<LicensedFeatureType, int>());
            var changed = 0;
            pro.LicenseTypeChanged += (s, e) => changed++;
            license.Raise(l => l.LicenseRestrictionsChanged += null, EventArgs.Empty);
            Assert.That(changed, Is.EqualTo(1));
            Assert.That(pro.IsMultiDomainConnectionAvailable && pro.IsVideoWallAvailable && pro.IsMacrosAvailable, Is.True);
            Assert.That(pro.IsTagNTrackAvailable, Is.False);

            var refused = new Mock<ILicense>();
            refused.Setup(l => l.ProductType).Throws(new InvalidOperationException("licence refused"));
            var none = await serviceFor(refused);
            Assert.That(none.IsMacrosAvailable || none.IsMultiServerConnection || none.IsTagNTrackAvailable || none.IsMultiDomainConnectionAvailable, Is.False);
        }
    }
}
