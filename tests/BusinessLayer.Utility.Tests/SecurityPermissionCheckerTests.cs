using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using Norvivio.Bl.Security;
using NUnit.Framework;

namespace BusinessLayer.Utility.Tests
{
    [TestFixture]
    public class SecurityPermissionCheckerTests
    {
        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
        }

        [Test]
        public void GrantsOnlyWhatTheSignedInUsersRightsAllow()
        {
            // Nobody signed in: feature checks deny.
            Assert.That(SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.FeatureAccessExport), Is.False);

            var user = new Mock<ISecurityManager>();
            user.Setup(m => m.CheckAccess(EFeatureAccess.FeatureAccessExport)).Returns(true);
            user.Setup(m => m.GetBookmarkAccess()).Returns(EBookmarkAccess.BookmarkAccessCreate);
            var provider = new Mock<IBusinessLayerProvider>();
            provider.Setup(p => p.MainSecurityManager).Returns(user.Object);
            ServiceLocator.RegisterInstance(provider.Object);

            Assert.That(SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.FeatureAccessExport), Is.True);
            Assert.That(SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.FeatureAccessDevicesSetup), Is.False);
            Assert.That(SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.BookmarkAccessCreate), Is.True);
            Assert.That(SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.BookmarkAccessCreateProtectEditDelete), Is.False);

            // Camera rights are levels: monitoring grants live view but not archive, and forbid grants nothing.
            var camera = new Mock<INblCamera>();
            camera.Setup(c => c.Access).Returns(ECameraAccess.CameraAccessMonitoring);
            var adapter = new Mock<ICameraAdapter>();
            adapter.Setup(a => a.Camera).Returns(camera.Object);
            Assert.That(SecurityPermissionChecker.CheckCameraAccess(adapter.Object, ECameraAccess.CameraAccessMonitoring), Is.True);
            Assert.That(SecurityPermissionChecker.CheckCameraAccess(adapter.Object, ECameraAccess.CameraAccessArchive), Is.False);
            camera.Setup(c => c.Access).Returns(ECameraAccess.CameraAccessForbid);
            Assert.That(SecurityPermissionChecker.HasAnyCameraAccess(adapter.Object), Is.False);
        }
    }
}
