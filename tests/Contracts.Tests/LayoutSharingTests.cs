using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using NUnit.Framework;

namespace Contracts.Tests
{
    /// <summary>
    /// The privileges a role gets on a shared layout: each is a flag of its own.
    /// </summary>
    [TestFixture]
    public class LayoutSharingTests
    {
        [Test]
        public void EditAndReShareDoNotGrantRemove()
        {
            var privileges = SharedRolePrivilege.Read | SharedRolePrivilege.EditCells | SharedRolePrivilege.ReShare;

            Assert.That(privileges.HasFlag(SharedRolePrivilege.Remove), Is.False);
            Assert.That(SharedRolePrivilege.All.HasFlag(SharedRolePrivilege.Remove), Is.True);
        }
    }
}
