using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Configuration.Controllers;
using DRAREREX.System.Configuration.Controllers.Programming;
using DynamicData;
using Moq;
using Norvivio.Bl.Config;
using Norvivio.Bl.Logic;
using NUnit.Framework;

namespace ConfigurationControllers.Tests
{
    /// <summary>
    /// The macros tab: the domain's macros from its macro service are listed under the domain, each in the group
    /// of its kind (event macros, cyclic macros).
    /// </summary>
    [TestFixture]
    public class MacrosTests
    {
        [Test]
        public void DomainMacrosAreListedInTheirGroups()
        {
            var macros = new SourceCache<IMacro, string>(m => m.Guid);
            macros.AddOrUpdate(new MacroConfig { Guid = Guid.NewGuid().ToString(), Name = "Door opened", Mode = new MacroMode { Enabled = true, Common = new MacroModeCommon() } });
            macros.AddOrUpdate(new MacroConfig { Guid = Guid.NewGuid().ToString(), Name = "Patrol", Mode = new MacroMode { Enabled = true, Continuous = new MacroModeContinuous { HeartbeatMs = 1000 } } });
            var domainService = new Mock<IDomainServiceProxy>();
            domainService.SetupGet(s => s.Macros).Returns(macros.AsObservableCache());
            domainService.Setup(s => s.EnsureFirstTimeMacrosLoadedAsync()).Returns(Task.CompletedTask);
            var domainUnit = new Mock<IDomainUnitTypeDescriptor> { DefaultValue = DefaultValue.Mock };
            domainUnit.SetupGet(u => u.Type).Returns(UnitType.Domain);
            domainUnit.SetupGet(u => u.Uid).Returns("domain");
            domainUnit.SetupGet(u => u.Domain).Returns("domain");
            var configuration = new Mock<IConfigurationServiceProxy>();
            configuration.Setup(c => c.Connect()).Returns(Observable.Return<IUnitsChangeSet>(new UnitsChangeSet(
                new[] { new Change<IUnitTypeDescriptor, string>(ChangeReason.Add, "domain", domainUnit.Object) }, null)));
            var root = new Mock<IRootContainer>();
            root.SetupGet(r => r.ConfigurationService).Returns(configuration.Object);
            root.SetupGet(r => r.DomainService).Returns(domainService.Object);
            root.SetupGet(r => r.DomainName).Returns("domain");
            var tree = new RootConfigurableObject(new object(), string.Empty, string.Empty, DisplayableObjectType.Undefined);

            using (new DomainMacrosBuilder(root.Object, tree, new GuiMacros(root.Object)))
            {
                var groups = tree.Children.Single().Children.ToList();
                string[] namesIn(DisplayableObjectType type) =>
                    groups.Single(g => g.Type == type).Children.Select(c => c.DisplayName).ToArray();
                SpinWait.SpinUntil(() => namesIn(DisplayableObjectType.CyclicRules).Any(), TimeSpan.FromSeconds(5));

                Assert.That(namesIn(DisplayableObjectType.EventRules), Is.EqualTo(new[] { "Door opened" }));
                Assert.That(namesIn(DisplayableObjectType.CyclicRules), Is.EqualTo(new[] { "Patrol" }));
            }
        }
    }
}
