using System;
using System.Linq;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using Norvivio.Bl.Groups;
using NUnit.Framework;

namespace ConfigurationControllers.Tests
{
    /// <summary>
    /// The devices tab's camera groups: a new group, once named, is sent as an added group on apply and as a
    /// changed one on the next; the root group's name cannot be edited.
    /// </summary>
    [TestFixture]
    public class CameraGroupsTests
    {
        [Test]
        public void NewGroupIsAddedThenChangedOnApply()
        {
            var group = new GroupTypeDescriptor("Domain1", "New group", "", "rootGroup");
            ChangeGroupsRequest sent = null;
            group.SaveChangesRequested.Subscribe(r => sent = r);
            group.AcquireProperties();

            group.DisplayName = "Entrance";
            group.Save();
            Assert.That(sent.AddedGroups.Single().Name, Is.EqualTo("Entrance"));
            Assert.That(sent.AddedGroups.Single().Parent, Is.EqualTo("rootGroup"));

            sent = null;
            group.DisplayName = "Hall";
            group.Save();
            Assert.That(sent.AddedGroups, Is.Empty);
            Assert.That(sent.ChangedGroupsInfo.Single().Name, Is.EqualTo("Hall"));
        }

        [Test]
        public void RootGroupNameIsReadOnly()
        {
            var root = new GroupTypeDescriptor("Domain1", "All cameras", "", "");
            var child = new GroupTypeDescriptor("Domain1", "Entrance", "", root.Uid);
            root.AcquireProperties();
            child.AcquireProperties();

            Assert.That(root.GetProperties().Find(PropertyName.DisplayName, false).IsReadOnly, Is.True);
            Assert.That(child.GetProperties().Find(PropertyName.DisplayName, false).IsReadOnly, Is.False);
        }
    }
}
