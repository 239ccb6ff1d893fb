using System;
using System.Linq;
using System.Threading;
using DynamicData;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using Moq;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// Configuration tabs: the tabs' trees are built from the change sets of the root
    /// configurable object, each set carrying the children of one parent.
    /// </summary>
    [TestFixture]
    public class TreeNodeComposerTests
    {
        private sealed class InlineContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => d(state);
            public override void Send(SendOrPostCallback d, object state) => d(state);
        }

        /// <summary>
        /// The configuration trees observe on the UI context, which the client sets at its start: sets one that runs
        /// the work inline, unless it is set already (also used by <see cref="ConfigurationPanelTests"/>).
        /// </summary>
        internal static void SetUpUiContext()
        {
            if (CallHelper.UiSynchronizationContext == null)
            {
                SynchronizationContext.SetSynchronizationContext(new InlineContext());
                CallHelper.InitializeMainTaskScheduler();
            }
        }

        [SetUp]
        public void SetUp() => SetUpUiContext();

        private static IDisplayableObject item(string name)
        {
            var mock = new Mock<IDisplayableObject>();
            mock.SetupGet(o => o.Guid).Returns(Guid.NewGuid());
            mock.SetupGet(o => o.FullDisplayName).Returns(name);
            mock.SetupGet(o => o.ImageKey).Returns(name);
            return mock.Object;
        }

        private static IDisplayableObjectChangeSet changes(Guid parent, ChangeReason reason, params IDisplayableObject[] items) =>
            new DisplayableObjectChangeSet(new ChangeSet<IDisplayableObject, Guid>(items.Select(i => new Change<IDisplayableObject, Guid>(reason, i.Guid, i))), parent);

        [Test]
        public void ChildrenGoUnderTheirParentAndLeaveWithIt()
        {
            var tree = new ObjectiveTreeView<IDisplayableObject>();
            var composer = new TreeNodeComposer(tree);
            var domain = item("Domain");
            var camera = item("Camera");
            var detector = item("Detector");

            composer.Compose(changes(Guid.Empty, ChangeReason.Add, domain));
            composer.Compose(changes(domain.Guid, ChangeReason.Add, camera, detector));
            composer.Compose(changes(Guid.NewGuid(), ChangeReason.Add, item("Orphan")));

            var root = tree.ObjectiveNodes.Single();
            Assert.AreSame(domain, root.Tag);
            CollectionAssert.AreEqual(new[] { "Camera", "Detector" }, root.ObjectiveNodes.Select(n => n.Text));

            composer.Compose(changes(domain.Guid, ChangeReason.Remove, camera));
            CollectionAssert.AreEqual(new[] { detector }, root.ObjectiveNodes.Select(n => n.Tag));

            composer.Compose(changes(Guid.Empty, ChangeReason.Remove, domain));
            Assert.IsEmpty(tree.ObjectiveNodes);
            // The removed parent's children are forgotten too: a later set for them finds no parent.
            composer.Compose(changes(domain.Guid, ChangeReason.Add, item("Late")));
            Assert.IsEmpty(tree.ObjectiveNodes);
        }
    }
}
