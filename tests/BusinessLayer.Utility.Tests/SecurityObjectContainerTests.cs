using System;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using Moq;
using NUnit.Framework;

namespace BusinessLayer.Utility.Tests
{
    /// <summary>
    /// The users' and roles' containers: a name finds its item case-insensitively, the first of two items whose names
    /// collide keeps the name.
    /// </summary>
    public class SecurityObjectContainerTests
    {
        private sealed class Container : SecurityObjectContainer<ISecurityObject>
        {
            public override bool ValidateName(string name, out string error)
            {
                error = null;
                return true;
            }
        }

        private static ISecurityObject item(string name)
        {
            return Mock.Of<ISecurityObject>(o => o.Sid == Guid.NewGuid() && o.Name == name);
        }

        [Test]
        public void RemovingTheSecondOfTwoItemsWithOneNameKeepsTheFirstFound()
        {
            var container = new Container();
            var first = item("Operator");
            var second = item("operator");
            container.Edit(updater => updater.AddOrUpdate(new[] { first, second }));

            container.Remove(new[] { second });

            Assert.That(container.Lookup("Operator"), Is.SameAs(first));
            Assert.That(container.Exists("OPERATOR"), Is.True);
        }
    }
}
