using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Moq;
using NUnit.Framework;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility.DependencyInjector;
using PropertyDescriptor = Norvivio.Bl.Config.PropertyDescriptor;

namespace NblServices.Tests
{
    /// <summary>
    /// The devices tab edits a unit through its UnitTypeDescriptor; applying the tab saves each descriptor, which
    /// sends the server only what changed (a changed unit with its edited properties, a new unit under its parent,
    /// a removed unit).
    /// </summary>
    public class UnitTypeDescriptorTests
    {
        /// <summary>
        /// The grid shows the unit's properties once the tab shows the unit.
        /// </summary>
        private sealed class ShownUnit : UnitTypeDescriptor
        {
            public ShownUnit(IConfigUnit configUnit, IUnitTypeDescriptor parent = null)
                : base(configUnit, "domain", EUnitDisplayMode.VmFull, parent)
            {
                InitializeProperties();
            }
        }

        private IObjectNamingService _naming;

        [SetUp]
        public void SetUp()
        {
            _naming = new Mock<IObjectNamingService>().Object;
            ServiceLocator.RegisterInstance(_naming);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance(_naming);
        }

        private static ConfigUnit camera(string uid, string name)
        {
            var unit = new ConfigUnit { Uid = uid, Type = "VideoChannel", DisplayId = "1" };
            unit.Properties.Add(new PropertyDescriptor { Id = PropertyName.DisplayName, ValueString = name });
            unit.Properties.Add(new PropertyDescriptor { Id = PropertyName.Enabled, ValueBool = true });
            return unit;
        }

        private static List<ChangeConfigRequest> saved(UnitTypeDescriptor unit)
        {
            var requests = new List<ChangeConfigRequest>();
            unit.ChangeConfigRequested.Subscribe(requests.Add);
            unit.Save();
            return requests;
        }

        private static PropertyDescriptorWrapper property(UnitTypeDescriptor unit, PropertyName name)
        {
            return unit.GetProperties().Cast<PropertyDescriptorWrapper>().Single(p => (PropertyName)p.Name == name);
        }

        [Test]
        public void Save_OfAnEditedUnit_SendsTheChangedUnitWithOnlyTheEditedProperty()
        {
            var unit = new ShownUnit(camera("hosts/Server1/DeviceIpint.1/SourceEndpoint.video:0:0", "Camera"));
            Assert.That(saved(unit), Is.Empty, "an unedited unit sends nothing");

            property(unit, PropertyName.DisplayName).SetValue(unit, "Gate");
            Assert.That(unit.EditingStatus, Is.EqualTo(EditingStatus.Changed));

            var request = saved(unit).Single();
            var changed = request.Changed.Single();
            Assert.That(changed.Uid, Is.EqualTo("hosts/Server1/DeviceIpint.1/SourceEndpoint.video:0:0"));
            Assert.That(changed.Properties.Select(p => p.Id), Is.EqualTo(new[] { (string)PropertyName.DisplayName }));
            Assert.That(changed.Properties.Single().ValueString, Is.EqualTo("Gate"));
            Assert.That(request.Added, Is.Empty);
            Assert.That(request.Removed, Is.Empty);
        }

        [Test]
        public void Save_OfANewUnit_SendsItUnderItsParentWithAllItsProperties()
        {
            var device = new ShownUnit(new ConfigUnit { Uid = "hosts/Server1/DeviceIpint.1", Type = "DeviceIpint" });
            var unit = new ShownUnit(camera("hosts/Server1/DeviceIpint.1/SourceEndpoint.video:0:0", "Camera"), device) { IsCreating = true };

            var request = saved(unit).Single();

            var parent = request.Added.Single();
            Assert.That(parent.Uid, Is.EqualTo("hosts/Server1/DeviceIpint.1"));
            Assert.That(parent.Units.Single().Properties.Select(p => p.Id),
                Is.EquivalentTo(new[] { (string)PropertyName.DisplayName, (string)PropertyName.Enabled }));
            Assert.That(request.Changed, Is.Empty);
        }

        [Test]
        public void Save_OfARemovedUnit_SendsItsRemoval_UnlessItWasNeverCreated()
        {
            var existing = new ShownUnit(camera("hosts/Server1/DeviceIpint.1/SourceEndpoint.video:0:0", "Camera")) { IsRemoving = true };
            Assert.That(saved(existing).Single().Removed.Single().Uid, Is.EqualTo("hosts/Server1/DeviceIpint.1/SourceEndpoint.video:0:0"));

            var added = new ShownUnit(camera("hosts/Server1/DeviceIpint.2/SourceEndpoint.video:0:0", "New")) { IsCreating = true, IsRemoving = true };
            Assert.That(saved(added), Is.Empty);
        }
    
        [Test]
        public void VisualElementRow_ShowsTheErrorOfAnElementThatTurnsInvalid()
        {
            var detector = new DetectorUnitTypeDescriptor(new ConfigUnit { Uid = "hosts/Server1/AVDetector.1", Type = "AVDetector" }, "domain", EUnitDisplayMode.VmFull, null);
            detector.AcquireProperties();
            var elementUnit = new ConfigUnit { Uid = "hosts/Server1/AVDetector.1/VisualElement.1", Type = "VisualElement" };
            elementUnit.Properties.Add(new PropertyDescriptor { Id = PropertyName.ElementName, ValueString = "Zone" });
            var element = new VisualElementUnitTypeDescriptor(elementUnit, "domain", EUnitDisplayMode.VmFull, detector);
            element.AcquireProperties();
            element.Extend(new StringEmptyPropertyValidator(PropertyName.ElementName));
            detector.AddVisualElement(element);

            // The operator clears the element's name.
            property(element, PropertyName.ElementName).SetValue(element, "");

            var row = detector.GetProperties().Cast<PropertyDescriptorWrapper>().Single(p => p.WrappedProperty is VisualElementPropertyDescriptor);
            Assert.That(row.EditingStatus, Is.EqualTo(EditingStatus.Invalid));
            Assert.That(row.ErrorMessage, Is.Not.Null.And.Not.Empty);
        }

        [Test]
        public void DisplayId_WithoutAValue_FallsBackToTheUnitsDisplayId()
        {
            var unitWithEmptyDisplayId = camera("hosts/Server1/DeviceIpint.1/SourceEndpoint.video:0:0", "Camera");
            unitWithEmptyDisplayId.Properties.Add(new PropertyDescriptor { Id = PropertyName.DisplayId });

            var unit = new ShownUnit(unitWithEmptyDisplayId);

            Assert.That(unit.DisplayId.ToString(), Is.EqualTo("1"));
        }
    }
}
