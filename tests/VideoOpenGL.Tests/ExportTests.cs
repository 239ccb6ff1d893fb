using System;
using System.Drawing;
using System.IO;
using System.Threading;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Export;
using Moq;
using NUnit.Framework;

namespace VideoOpenGL.Tests
{
    /// <summary>A snapshot exported from a channel is written to the chosen file.</summary>
    public class ExportTests
    {
        [Test]
        public void AnInstantSnapshotExportWritesTheJpegAndCompletes()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var request = new Mock<IExportToFileRequest>();
            request.SetupAllProperties();
            request.Object.IsInstantExport = true;
            request.Object.SnapshotImage = new Bitmap(32, 24);
            request.Object.ExportFilePath = path;
            request.Object.CurrentSelection = new TimeRange(DateTime.Now, DateTime.Now);

            using (var processor = new ExportToFileProcessor())
            {
                var adapter = (IExportProcessAdapter)processor.CreateAdapterAsync(request.Object).Result;
                Assert.That(SpinWait.SpinUntil(() => adapter.IsActionFinish, TimeSpan.FromSeconds(10)), Is.True);

                Assert.That(adapter.IsLocalExport, Is.True);
                Assert.That(adapter.ActionPercent, Is.EqualTo(100));
                Assert.That(adapter.FullFilePath, Is.EqualTo(path + ".jpg"));
                Assert.That(File.Exists(path + ".jpg"), Is.True);
            }
            File.Delete(path + ".jpg");
        }
    }
}
