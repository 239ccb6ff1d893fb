using System.Linq;
using NUnit.Framework;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;

namespace NblServices.Tests
{
    public class UnitFactoryTests
    {
        /// <summary>
        /// A new plug-in unit takes the given name and, for a property whose template has no value, the first of
        /// its enumerated choices.
        /// </summary>
        [Test]
        public void PluginUnit_TakesTheNameAndTheFirstChoiceOfAnUnsetProperty()
        {
            var template = new ConfigUnit { Type = "Plugin" };
            template.Properties.Add(new PropertyDescriptor { Id = "display_name" });
            template.Properties.Add(new PropertyDescriptor
            {
                Id = "mode",
                EnumConstraint = new EnumerationConstraints { Items = { new EnumerationConstraintsItem { ValueString = "fast" }, new EnumerationConstraintsItem { ValueString = "slow" } } }
            });

            var unit = new PluginUnitFactory(template).Create("Counter", "counter.dll", 2);

            Assert.That(unit.Properties.Single(p => p.Id == "display_name").ValueString, Is.EqualTo("Counter"));
            Assert.That(unit.Properties.Single(p => p.Id == "mode").ValueString, Is.EqualTo("fast"));
        }
    }
}
