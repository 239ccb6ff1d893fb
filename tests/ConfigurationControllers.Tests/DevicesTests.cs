using System;
using System.Reactive.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DynamicData;
using Moq;
using Norvivio.Bl.Config;
using NUnit.Framework;

namespace ConfigurationControllers.Tests
{
    /// <summary>
    /// The devices and archives tabs' server node: a child the node is allowed to create is offered only while
    /// the server's unit is active.
    /// </summary>
    [TestFixture]
    public class DevicesTests
    {
        private IBusinessLayerProvider _provider;

        [SetUp]
        public void SetUp()
        {
            var activated = new Mock<IObjectActivatedServiceProxy>();
            activated.Setup(s => s.Watch(It.IsAny<string>(), It.IsAny<bool?>())).Returns(Observable.Never<bool>());
            var root = new Mock<IRootContainer>();
            root.SetupGet(r => r.ObjectActivatedService).Returns(activated.Object);
            var provider = new Mock<IBusinessLayerProvider>();
            provider.Setup(p => p.RootCollection.GetRoot(It.IsAny<string>())).Returns(root.Object);
            _provider = provider.Object;
            ServiceLocator.RegisterInstance(_provider);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance(_provider);
        }

        [TestCase(EUnitStatus.UnitStatusActive, true)]
        [TestCase(EUnitStatus.UnitStatusInactive, false)]
        public void NodeOffersChildCreationOnlyWhileActive(EUnitStatus status, bool offered)
        {
            var unit = new Mock<INodeUnitTypeDescriptor>();
            unit.SetupGet(u => u.Status).Returns(status);
            unit.SetupGet(u => u.Domain).Returns("domain");
            unit.Setup(u => u.WhenUnitsChanged(It.IsAny<Func<IUnitTypeDescriptor, bool>>()))
                .Returns(Observable.Never<IChangeSet<IUnitTypeDescriptor, string>>());
            var node = new NodeConfigurableObject(unit.Object);

            node.EmailNotifierAllowed = true;

            Assert.That(node.ChildCreationAvailable, Is.EqualTo(offered));
        }
    }
}
