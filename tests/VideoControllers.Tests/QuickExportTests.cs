using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // A quick export (no dialog) of a channel's interval queues it on the export panel with a file in the
    // quick-export folder named after the camera, its local start and the duration; an empty interval of a video
    // format becomes a ten-minute clip named without a duration.
    public class QuickExportTests
    {
        private string _folder;
        private Mock<IExportPanelController> _panel;
        private ExportExecutor _executor;

        [SetUp]
        public void SetUp()
        {
            _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var settings = Mock.Of<IQuickExportSettings>(s => s.OutputPath == _folder && s.OutputFormat == EOutputFormat.MP4);
            var provider = Mock.Of<IBusinessLayerProvider>(p => p.QuickExportSettings == settings);
            _panel = new Mock<IExportPanelController>();
            _panel.SetupGet(p => p.Requests).Returns(new IExportToFileRequest[0]);
            var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
            view.Setup(v => v.ChannelCollection.GetChannelBy(It.IsAny<ICameraAdapter>())).Returns((DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.IVideoChannel)null);
            _executor = new ExportExecutor(new Mock<IArchiveController> { DefaultValue = DefaultValue.Mock }.Object, provider,
                _panel.Object, Mock.Of<IExportParamsController>(), view.Object);
        }

        [TearDown]
        public void TearDown()
        {
            _executor.Dispose();
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        private static IExportToFileRequest request(TimeRange selection)
        {
            var camera = new Mock<ICameraAdapter>();
            camera.SetupGet(c => c.Identity.DisplayId).Returns(new DisplayId("1"));
            camera.SetupGet(c => c.Identity.DisplayName).Returns("Entrance");
            camera.SetupGet(c => c.Host.TimeZone).Returns(TimeSpan.Zero);
            camera.SetupGet(c => c.Domain).Returns("D1");
            var request = new Mock<IExportToFileRequest>();
            request.SetupAllProperties();
            request.SetupGet(r => r.CameraAdapter).Returns(camera.Object);
            request.SetupGet(r => r.ExportFileExtension).Returns("mp4");
            request.Object.CurrentSelection = selection;
            request.Object.ExportMask = new List<System.Drawing.PointF[]>();
            return request.Object;
        }

        [Test]
        public void AnIntervalIsQueuedWithItsFileName()
        {
            var begin = new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Utc);
            var export = request(new TimeRange(begin, begin.AddMinutes(5)));
            _executor.ExportRequest(new List<IExportToFileRequest> { export }, false, false, false);

            _panel.Verify(p => p.AddRequestAsync(It.Is<IEnumerable<IExportToFileRequest>>(r => r.Single() == export), false));
            Assert.That(Directory.Exists(_folder));
            Assert.That(export.FileFormat, Is.EqualTo(EOutputFormat.MP4));
            Assert.That(export.ExportFilePath, Is.EqualTo(Path.Combine(_folder, "1.Entrance 2026-12-01 10-00-00_000+0000 [5m0s]")));
        }

        [Test]
        public void AnEmptyIntervalBecomesTenMinutes()
        {
            var begin = new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Utc);
            var export = request(new TimeRange(begin, begin));
            _executor.ExportRequest(new List<IExportToFileRequest> { export }, false, false, false);

            Assert.That(export.CurrentSelection.End - export.CurrentSelection.Begin, Is.EqualTo(TimeSpan.FromMinutes(10)));
            Assert.That(export.ExportFilePath, Is.EqualTo(Path.Combine(_folder, "1.Entrance 2026-12-01 10-00-00_000+0000")));
        }
    }
}
