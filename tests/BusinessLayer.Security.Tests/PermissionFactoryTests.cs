using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Security;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.BusinessLayer.Security.Permissions;
using Moq;
using Norvivio.Bl.Security;
using NUnit.Framework;

namespace BusinessLayer.Security.Tests
{
    /// <summary>
    /// The role's rights after log-in: the permission factory's translation between the server's access
    /// values and the client's, folder presets and their fallback, the folder rights sent back, and the feature
    /// rights a role's edited restrictions give.
    /// </summary>
    public class PermissionFactoryTests
    {
        private static readonly ISecuredEntity Folder = new UnitEntity("groups/1", DeviceType.Folder, "1", "Folder", "1.Folder");

        [Test]
        public void FolderPresetsGiveTheirBundleAndUnknownOnesNoAccess()
        {
            var factory = PermissionFactory.Instance;

            var full = (GroupFolderPermissions)factory.CreateFolderEntityPermission(Folder, GroupAccess.FullAccess).Access.AccessValue;
            Assert.That(full.CameraAccess, Is.EqualTo(CameraAccess.FullAccess));
            Assert.That(full.MicrophoneAccess, Is.EqualTo(MicrophoneAccess.FullAccess));
            Assert.That(full.TelemetryPriority, Is.EqualTo(TelemetryPriority.Lowest));
            Assert.That(full.AcfaAccess, Is.EqualTo(AcfaAccess.View));

            var unknown = (GroupFolderPermissions)factory.CreateFolderEntityPermission(Folder, GroupAccess.Monitoring).Access.AccessValue;
            Assert.That(unknown.CameraAccess, Is.EqualTo(CameraAccess.NoAccess));
            Assert.That(unknown.MicrophoneAccess, Is.EqualTo(MicrophoneAccess.NoAccess));
            Assert.That(unknown.TelemetryPriority, Is.EqualTo(TelemetryPriority.NoAccess));
        }

        [Test]
        public void FolderRightsLeftUnspecifiedAreSentAsTheInheritedOnes()
        {
            var permission = PermissionFactory.Instance.CreateFolderEntityPermissionPlaceholder(Folder);
            ((GroupFolderPermissions)permission.Access.AccessValue).CameraAccess = CameraAccess.Monitoring;
            var inherited = (GroupFolderPermissions)permission.InheritedAccess.AccessValue;
            inherited.CameraAccess = CameraAccess.FullAccess;
            inherited.MicrophoneAccess = MicrophoneAccess.Monitoring;
            var sent = new Dictionary<string, GroupPermissions>();

            ((IPermissionMapper)PermissionFactory.Instance).SetObjectPermissions(permission, new ObjectsPermissions(), sent);

            Assert.That(sent["groups/1"].CameraAccess, Is.EqualTo(ECameraAccess.CameraAccessMonitoring), "edited");
            Assert.That(sent["groups/1"].MicrophoneAccess, Is.EqualTo(EMicrophoneAccess.MicrophoneAccessMonitoring), "inherited");
            Assert.That(sent["groups/1"].AcfaAccess, Is.EqualTo(EAcfaAccess.AcfaAccessUnspecified), "neither");
        }

        [Test]
        public void FeatureFlagsTravelAsAListThatIsNeverEmpty()
        {
            var mapper = (IPermissionMapper)PermissionFactory.Instance;

            var access = mapper.GetFeatureAccess(new List<EFeatureAccess>
                { EFeatureAccess.FeatureAccessDevicesSetup, EFeatureAccess.FeatureAccessExport, EFeatureAccess.FeatureAccessDevicesSetup });
            Assert.That(access, Is.EqualTo(FeatureAccess.DevicesSetup | FeatureAccess.Export));
            Assert.That(mapper.GetFeatureAccess(access).OrderBy(a => a),
                Is.EqualTo(new[] { EFeatureAccess.FeatureAccessDevicesSetup, EFeatureAccess.FeatureAccessExport }));
            Assert.That(mapper.GetFeatureAccess(new FeaturePermission(FeatureAccess.None)),
                Is.EqualTo(new[] { EFeatureAccess.FeatureAccessForbidAll }));
        }

        [Test]
        public void ProhibitingFaceRecognitionInARoleTakesAwayShowingFacesInLive()
        {
            var role = new DRAREREX.BusinessLayer.Security.Role(Guid.NewGuid(), "Operators");
            role.GlobalPermissions.FeatureAccess.Add(EFeatureAccess.FeatureAccessAllowShowFacesInLive);
            var descriptor = new RoleTypeDescriptor(false, role, false, new Mock<IRootContainer> { DefaultValue = DefaultValue.Mock }.Object, new RoleTypeConverter(null));
            // The selected role's screen takes the entity permissions first, then fills the grid.
            var entities = descriptor.EntityPermissionDescriptor;
            descriptor.AcquireProperties();
            var prohibit = descriptor.GetProperties().Cast<PropertyDescriptor>().Single(p => p.Name == "ProhibitFaceRecognition");

            prohibit.SetValue(descriptor, true);
            Assert.That(descriptor.GetGlobalPermissions().FeatureAccess, Has.No.Member(EFeatureAccess.FeatureAccessAllowShowFacesInLive));
            prohibit.SetValue(descriptor, false);
            Assert.That(descriptor.GetGlobalPermissions().FeatureAccess, Has.Member(EFeatureAccess.FeatureAccessAllowShowFacesInLive));
        }

        [Test]
        public void ServerValuesTranslateBothWaysAndUnknownOnesFallBack()
        {
            var mapper = (IPermissionMapper)PermissionFactory.Instance;

            Assert.That(mapper.GetCameraAccess(ECameraAccess.CameraAccessArchive), Is.EqualTo(CameraAccess.Archive));
            Assert.That(mapper.GetCameraAccess(CameraAccess.MonitoringOnProtection), Is.EqualTo(ECameraAccess.CameraAccessMonitoringOnProtection));
            Assert.That(mapper.GetMapAccess((EMapAccess)99), Is.EqualTo(MapAccess.ViewOnly));
            Assert.That(mapper.GetTelemetryPriority((Norvivio.Bl.Security.ETelemetryPriority)99), Is.EqualTo(TelemetryPriority.Lowest));
        }
    }
}
