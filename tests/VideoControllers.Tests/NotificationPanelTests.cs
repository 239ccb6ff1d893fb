using System;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.NotificationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Controllers;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The notification bar lists the client's error messages; high-priority ones stay last and a repeat is merged.
    public class NotificationPanelTests
    {
        [Test]
        public void NormalMessageGoesBeforeTheHighPriorityOneAndItsRepeatIsMerged()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            CallHelper.InitializeMainTaskScheduler();
            ServiceLocator.RegisterInstance(new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock }.Object);
            try
            {
                var panel = new Mock<INotificationPanel> { DefaultValue = DefaultValue.Mock }.SetupAllProperties();
                using (var manager = new NotificationPanelManager(panel.Object, new Mock<IRootCollection> { DefaultValue = DefaultValue.Mock }.Object))
                {
                    manager.AddMessage("Camera 1: no connection", true);
                    manager.AddMessage("Camera 2: no signal", false);
                    manager.AddMessage("Camera 2: no signal", false, canBeMerged: true);
                    Thread.Sleep(200);

                    panel.Raise(p => p.PreviousMessageRequest += null, EventArgs.Empty);

                    Assert.That(panel.Object.Message, Is.EqualTo("Camera 2: no signal"));
                    panel.Verify(p => p.SetMessageCount(2, 1));
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
            }
        }

        // The bar (a graphic control, visible when made) is hidden from the start and shown only while it holds a
        // message: it left an empty strip above the layout.
        [Test]
        public void PanelIsHiddenUntilAMessageAndAgainWhenTheLastIsAccepted()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            CallHelper.InitializeMainTaskScheduler();
            ServiceLocator.RegisterInstance(new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock }.Object);
            try
            {
                var panel = new Mock<INotificationPanel> { DefaultValue = DefaultValue.Mock }.SetupAllProperties();
                panel.Object.IsVisible = true;
                using (var manager = new NotificationPanelManager(panel.Object, new Mock<IRootCollection> { DefaultValue = DefaultValue.Mock }.Object))
                {
                    Assert.That(panel.Object.IsVisible, Is.False, "at start");

                    manager.AddMessage("Export failed", true);
                    Thread.Sleep(200);
                    Assert.That(panel.Object.IsVisible, Is.True, "with a message");
                    Assert.That(panel.Object.Message, Is.EqualTo("Export failed"));

                    panel.Raise(p => p.MessageAccepted += null, EventArgs.Empty);
                    Assert.That(panel.Object.IsVisible, Is.False, "last message accepted");
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
            }
        }
    }
}
