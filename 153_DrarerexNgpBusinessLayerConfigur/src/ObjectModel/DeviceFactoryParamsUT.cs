/*
 * Checks that the DisplayName entry a SettingsTypeDescriptor exposes for a DeviceFactoryParams is
 * read-only or writable according to the object's Status. Each test gets a new DeviceFactoryParams
 * and a descriptor taken before Status is set, so the assertions pass only if IsReadOnly follows
 * Status when it is read rather than when the descriptor was built.
 */
using System.ComponentModel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;
using NUnit.Framework;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl_UnitTest.ObjectModel
{
    [TestFixture]
    public class DeviceFactoryParamsUT
    {
        private IpintImpl.ObjectModel.DeviceFactoryParams _factoryParams;
        private PropertyDescriptor _displayNameProperty;

        [OneTimeSetUp]
        public void FixtureSetUp()
        {
            RepositoryManager.Get();
        }

        [SetUp]
        public void SetUp()
        {
            _factoryParams = new IpintImpl.ObjectModel.DeviceFactoryParams();
            var usedSettings = SettingsTypeDescriptor.Create(new Settings(_factoryParams));

            _displayNameProperty = usedSettings.GetProperties()["DisplayName"];
            Assert.IsNotNull(_displayNameProperty);
        }

        [Test]
        public void DisablePropertyTest()
        {
            _factoryParams.Status = UnitCreationFlags.Disabled;

            Assert.IsTrue(_displayNameProperty.IsReadOnly);
        }
        
        [Test]
        public void EnablePropertyTest()
        {
            _factoryParams.Status = UnitCreationFlags.Enabled;

            Assert.IsFalse(_displayNameProperty.IsReadOnly);
        }

        [Test]
        public void ChangePropertyStateTest()
        {
            // Runs both checks on one instance, so the same descriptor must go from writable to
            // read-only when Status changes from Enabled to Disabled.
            EnablePropertyTest();
            DisablePropertyTest();
        }
    }
}
