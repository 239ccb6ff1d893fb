using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers;
using DRAREREX.System.Video.OpenGL.Export;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The export button of a live channel asks the monitor's export executor for its camera's export, which
    // opens the export dialog with a live request for the channel's moment.
    public class ChannelExportTests
    {
        [Test]
        public void ALiveChannelsExportButtonOpensTheDialogForItsMoment()
        {
            var moment = new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Utc);
            var camera = new Mock<ICameraAdapter> { DefaultValue = DefaultValue.Mock }.Object;
            var button = new Mock<ISimpleButton>();
            var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
            channel.SetupGet(c => c.View.Elements.View.ExportStart).Returns(button.Object);
            channel.SetupGet(c => c.State).Returns(VideoChannelStateType.Live);
            channel.SetupGet(c => c.Camera).Returns(camera);
            channel.SetupGet(c => c.ChannelTime).Returns(moment);
            var channels = new VideoChannelCollection();
            channels.AddChannel(channel.Object);
            var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
            view.SetupGet(v => v.ChannelCollection).Returns(channels);
            var dialog = new Mock<IExportParamsController>();
            var executor = new ExportExecutor(new Mock<IArchiveController> { DefaultValue = DefaultValue.Mock }.Object,
                new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock }.Object, Mock.Of<IExportPanelController>(), dialog.Object, view.Object);

            button.Raise(b => b.Click += null, EventArgs.Empty);

            dialog.Verify(d => d.ShowExportDialog(It.Is<List<IExportToFileRequest>>(requests => requests.Single().CameraAdapter == camera
                && requests.Single().IsLiveChannel && requests.Single().CurrentSelection == new TimeRange(moment, moment)), false, false));
            executor.Dispose();
        }

        // The Export of the archive panel's timeline (133 ArchiveTimeline's ExportToFileRequest, to which the
        // executor subscribes) opens the export dialog for the panel's selection with the archive channel's camera and
        // archives.
        [Test]
        public void TheArchivePanelsExportOpensTheDialogForItsSelection()
        {
            var selection = new TimeRange(new DateTime(2026, 12, 1, 10, 0, 0), new DateTime(2026, 12, 1, 10, 5, 0));
            var camera = new Mock<ICameraAdapter> { DefaultValue = DefaultValue.Mock }.Object;
            var archives = new[] { Mock.Of<IArchiveDataSource>() };
            var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
            channel.SetupGet(c => c.State).Returns(VideoChannelStateType.Archive);
            channel.SetupGet(c => c.Camera).Returns(camera);
            channel.SetupGet(c => c.SelectedArchives).Returns(archives);
            var channels = new VideoChannelCollection();
            channels.AddChannel(channel.Object);
            var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
            view.SetupGet(v => v.ChannelCollection).Returns(channels);
            var archive = new Mock<IArchiveController> { DefaultValue = DefaultValue.Mock };
            archive.SetupGet(a => a.CurrentSelection).Returns(selection);
            var dialog = new Mock<IExportParamsController>();
            var executor = new ExportExecutor(archive.Object, new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock }.Object,
                Mock.Of<IExportPanelController>(), dialog.Object, view.Object);

            Mock.Get(archive.Object.ArchivePanel.Timeline).Raise(t => t.ExportToFileRequest += null, EventArgs.Empty);

            dialog.Verify(d => d.ShowExportDialog(It.Is<List<IExportToFileRequest>>(requests => requests.Single().CameraAdapter == camera
                && !requests.Single().IsLiveChannel && requests.Single().CurrentSelection == selection
                && requests.Single().Archives.SequenceEqual(archives)), false, false));
            executor.Dispose();
        }

        // A camera added in the export dialog whose channel has no selected archives is exported from its default
        // archive, not from an empty list.
        [Test]
        public void ACameraAddedInTheDialogWithoutSelectedArchivesKeepsItsDefaultArchive()
        {
            var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var archive = Mock.Of<IArchiveDataSource>();
            var camera = new Mock<ICameraAdapter> { DefaultValue = DefaultValue.Mock };
            camera.SetupGet(c => c.DefaultOrFirstArchive).Returns(archive);
            camera.SetupGet(c => c.Identity.DisplayId).Returns(new DisplayId("1"));
            camera.SetupGet(c => c.Host.TimeZone).Returns(TimeSpan.Zero);
            var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
            channel.SetupGet(c => c.Camera).Returns(camera.Object);
            channel.SetupGet(c => c.SelectedArchives).Returns(new IArchiveDataSource[0]);
            var channels = new VideoChannelCollection();
            channels.AddChannel(channel.Object);
            var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
            view.SetupGet(v => v.ChannelCollection).Returns(channels);
            var panel = new Mock<IExportPanelController>();
            panel.SetupGet(p => p.Requests).Returns(new IExportToFileRequest[0]);
            var queued = new List<IExportToFileRequest>();
            panel.Setup(p => p.AddRequestAsync(It.IsAny<IEnumerable<IExportToFileRequest>>(), It.IsAny<bool>()))
                .Callback<IEnumerable<IExportToFileRequest>, bool>((r, _) => queued.AddRange(r)).Returns(Task.CompletedTask);
            var dialog = new Mock<IExportParamsController>();
            var executor = new ExportExecutor(new Mock<IArchiveController> { DefaultValue = DefaultValue.Mock }.Object,
                new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock }.Object, panel.Object, dialog.Object, view.Object);
            try
            {
                dialog.Raise(d => d.DoExport += null, new DataEventArgs<ExportParams>(new ExportParams
                    { Cameras = new[] { camera.Object }, Path = folder, TimeRange = TimeRange.Empty, Format = EOutputFormat.MP4 }));

                Assert.That(queued.Single().Archives, Is.EqualTo(new[] { archive }));
            }
            finally
            {
                executor.Dispose();
                if (System.IO.Directory.Exists(folder))
                    System.IO.Directory.Delete(folder, true);
            }
        }

        // The export panel, a widget visible as it is made, starts hidden under its controller, so the first
        // export opens it at its PanelHeight (119 ArchiveActionPanelController.TryOpenPanel sizes only a hidden panel);
        // left visible it stayed 0 px high, its progress and open-folder button unseen.
        [Test]
        public void TheFirstExportOpensTheExportPanelAtItsHeight()
        {
            var panel = new Mock<IExportPanel>();
            panel.SetupAllProperties();
            panel.Object.IsVisible = true;
            panel.Object.PanelHeight = 40;
            panel.SetupGet(p => p.Width).Returns(1272);
            ServiceLocator.RegisterInstance<ExportToFileProcessor>(new OneAdapterProcessor());
            if (CallHelper.UiSynchronizationContext == null)
                CallHelper.InitializeMainTaskScheduler();
            try
            {
                var controller = new ExportPanelController(panel.Object);
                controller.AddRequestAsync(new[] { Mock.Of<IExportToFileRequest>() }, false).Wait();

                Assert.That(panel.Object.IsVisible, Is.True);
                Assert.That(panel.Object.Size, Is.EqualTo(new System.Drawing.Size(1272, 40)));
                controller.Dispose();
            }
            finally
            {
                ServiceLocator.UnregisterInstance<ExportToFileProcessor>();
            }
        }

        private class OneAdapterProcessor : ExportToFileProcessor
        {
            protected override Task<IArchiveActionProcessAdapter> CreateAdapterAndExecuteAsync(IArchiveActionRequest[] requests)
                => Task.FromResult<IArchiveActionProcessAdapter>(Mock.Of<IExportProcessAdapter>());
        }
    }
}
