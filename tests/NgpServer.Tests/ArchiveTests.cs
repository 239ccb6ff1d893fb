using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using ICSharpCode.SharpZipLib.Zip;
using Moq;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.NblServices.MonitorContainer;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.ArchiveIterator;
using DRAREREX.System.Video.OpenGL.Export;
using DRAREREX.System.Video.OpenGL.Model;
using Monitor = DRAREREX.BusinessLayer.Contracts.MonitorContainer.Monitor;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;
using EScanMode = Norvivio.Bl.Archive.GetHistory2Request.Types.EScanMode;

namespace NgpServer.Tests
{
    /// <summary>
    /// Archive playback, search thumbnails and export over the stand-ins, logged in as the
    /// client logs in: the server's cameras have recorded the three hours before its start but for the half hour from
    /// two hours to an hour and a half before it, and since the start.
    /// </summary>
    public class ArchiveTests
    {
        private const string Entrance = "hosts/Node1/DeviceIpint.1/SourceEndpoint.video:0:0";
        private Program.Running _server;
        private DateTime _start;
        private Monitor _monitor;
        private ConfigurationStorage _localSettings;
        private RootCollection _roots;
        private BusinessLayerProvider _provider;
        private ICameraAdapter _camera;
        private DRAREREX.BusinessLayer.Contracts.Domain.Archive.IArchiveDataSource[] _archives;
        private int _errorsHeard;

        [OneTimeSetUp]
        public async Task LogIn()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            CallHelper.InitializeMainTaskScheduler();
            SynchronizationContext.SetSynchronizationContext(null);
            _server = Program.Start(0, 0, Path.Combine(TestContext.CurrentContext.TestDirectory, "seed"), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            _start = DateTime.Now;
            Environment.SetEnvironmentVariable("NGP_SERVER_ROOT_CERTIFICATE_PATH", _server.CertificatePath);
            Environment.SetEnvironmentVariable("NGP_SERVER_COMMON_NAME", "ngp-server");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            var environment = new Mock<IApplicationEnvironment>();
            environment.Setup(e => e.IsExternalSetup).Returns(true);
            ServiceLocator.RegisterInstance(environment.Object);
            ServiceLocator.RegisterInstance<IHostNamesList>(new HostNamesList());
            ServiceLocator.RegisterInstance<IObjectNamingService>(new DRAREREX.BusinessLayer.NGP.ObjectNamingService());
            _localSettings = new ConfigurationStorage(false);
            ServiceLocator.RegisterInstance<IConfigurationStorage>(_localSettings);
            ServiceLocator.RegisterInstance<ICameraConfigurationRepository>(new DRAREREX.BusinessLayer.Configuration.CameraConfigurationRepository());
            // The media engine's monitor, as the client registers it at start.
            _monitor = new Monitor(false);
            ServiceLocator.RegisterInstance<IMonitor>(_monitor);
            var nodes = new EnumerableSourceList<ConnectionNode>();
            nodes.Add(new ConnectionNode("127.0.0.1", null, _server.Port));
            _roots = new RootCollection(nodes, false);
            await _roots.ConnectAsync("root", "root", 10);
            _provider = new BusinessLayerProvider(_roots, false);
            ServiceLocator.RegisterInstance<IBusinessLayerProvider>(_provider);
            _provider.AfterLoginInitialization();
            // The domain's servers are listed a moment after logging in; until then no root holds the camera.
            for (var tries = 0; _camera == null && tries < 100; tries++)
            {
                _camera = await _provider.GetCameraAdapterAsync(Entrance);
                if (_camera == null)
                    await Task.Delay(100);
            }
            _archives = _camera.GetAvailableArchiveDataSources().ToArray();
        }

        [OneTimeTearDown]
        public async Task LogOff()
        {
            _provider?.Dispose();
            _roots?.Dispose();
            ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
            ServiceLocator.UnregisterInstance<IApplicationEnvironment>();
            ServiceLocator.UnregisterInstance<IHostNamesList>();
            ServiceLocator.UnregisterInstance<IObjectNamingService>();
            ServiceLocator.UnregisterInstance<IConfigurationStorage>();
            ServiceLocator.UnregisterInstance<ICameraConfigurationRepository>();
            ServiceLocator.UnregisterInstance<IMonitor>();
            _monitor.Dispose();
            _localSettings.Dispose();
            await _server.StopAsync();
        }

        [Test]
        public async Task TheCamerasArchive_AnswersItsRecordedIntervals_AndPlaysFramesOnlyInsideThem()
        {
            var (_, recorded) = await _camera.QueryArchive2Async(_archives, EScanMode.SmExact,
                new TimeRange(_start.AddHours(-4), _start.AddMinutes(1)), 0, TimeSpan.Zero, CancellationToken.None);
            Assert.That(recorded.Select(r => (r.Begin - _start).TotalMinutes).ToArray(), Is.EqualTo(new[] { -180.0, -90.0 }).Within(0.1));
            Assert.That((recorded.First().End - _start).TotalMinutes, Is.EqualTo(-120).Within(0.1));
            var (_, gap) = await _camera.QueryArchive2Async(_archives, EScanMode.SmExact,
                new TimeRange(_start.AddMinutes(-115), _start.AddMinutes(-95)), 0, TimeSpan.Zero, CancellationToken.None);
            Assert.That(gap, Is.Empty);

            var container = _roots.MainRoot.Root.Monitor;
            using var connection = new ArchiveConnection(container, _archives);
            var position = _start.AddHours(-1);
            connection.Connect(1, _archives, _camera.DefaultVideoChannel, position, new VideoRenderToTextureParams(320, 240, 9, false, EStream.High));
            _monitor.WaitForAllCommandsCompletion();
            container.Render();
            Assert.That(container.ResultsVideo.Select(r => r.TimestampQword.FromTimestampQword().ToLocalTime()).Single(),
                Is.EqualTo(position).Within(TimeSpan.FromSeconds(1)));

            // The frame came (as the video model tells the connection); a seek into the gap gives no frame: an end of
            // stream (width 0).
            connection.NotifyFrameReceived();
            connection.SetArchivePosition(_start.AddMinutes(-105));
            _monitor.WaitForAllCommandsCompletion();
            container.Render();
            Assert.That(container.ResultsVideo.Select(r => r.Width).Single(), Is.EqualTo(0));
        }

        /// <summary>A viewport that 083's ArchiveImagesReceiver connects to the archive for a search thumbnail
        /// gets its frame's texture set up with the texture's size, the size its copy (the thumbnail's picture) takes;
        /// with none told, the copy held no pixels and the thumbnails stayed white.</summary>
        [Test]
        public void AnArchiveViewportsTexture_IsSetUpWithItsFramesSize_ForTheThumbnailsCopy()
        {
            var texture = new Mock<IVideoTexture> { DefaultValue = DefaultValue.Mock };
            texture.SetupGet(t => t.IsInitialized).Returns(true);
            texture.SetupGet(t => t.Id).Returns(9);
            ServiceLocator.RegisterInstance(Mock.Of<ITextureManager>(m => m.CreateVideoTexture(It.IsAny<IComponentIdentity>()) == texture.Object));
            var timer = new Mock<IFrameTimer>();
            using var model = new VideoMonitorModel(timer.Object, _roots.MainRoot.Root.Monitor);
            model.Start();
            var viewport = model.RegisterSource(_camera, new Size(32767, 32767), out _, false);
            var adapter = new ArchiveIteratorAdapter(model);
            adapter.ConnectViewportToSingleArchive(viewport, _archives, new IVmdaSource[0], Entrance);
            adapter.ChangeArchivePosition(viewport, _start.AddHours(-1), SeekPosition.FrameBack);
            _monitor.WaitForAllCommandsCompletion();
            timer.Raise(t => t.Elapsed += null, EventArgs.Empty);
            ServiceLocator.UnregisterInstance<ITextureManager>();

            texture.Verify(t => t.Setup(It.IsAny<OpenTK.Graphics.OpenGL.TextureTarget>(), new Size(320, 240), new Size(320, 240), It.IsAny<bool>()));
        }

        [Test]
        public void TheCameraWithATrackingSituationDetector_CanAccessMomentQuest()
        {
            // 131's CameraAdapter over 017's camera of the server's record: an enabled detector with a VMDA scene
            // description that records object tracks.
            Assert.That(_camera.CanAccessToMomentQuest, Is.True);
        }

        [Test]
        public void AnIntervalsExport_WritesItsFile_AndOneOfNothingRecordedFails()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var adapter = export(path, new TimeRange(_start.AddHours(-1), _start.AddHours(-1).AddMinutes(1)), null);
            Assert.That(adapter.FullFilePath, Is.EqualTo(path + ".mp4"));
            Assert.That(File.ReadAllText(path + ".mp4"), Does.Contain(Entrance));

            var gap = export(path + "gap", new TimeRange(_start.AddMinutes(-110), _start.AddMinutes(-100)), null);
            Assert.That(gap.Files, Is.Null);
            Assert.That(SpinWait.SpinUntil(() => _errorsHeard == 1, TimeSpan.FromSeconds(5)), Is.True);
            Assert.That(File.Exists(path + "gap.mp4"), Is.False);
        }

        [Test]
        public void AProtectedExport_IsPackedIntoAZipUnderItsPassword()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var adapter = export(path, new TimeRange(_start.AddHours(-1), _start.AddHours(-1).AddMinutes(1)), "secret");
            Assert.That(adapter.FullFilePath, Is.EqualTo(path + ".zip"));
            Assert.That(adapter.ProtectPercent, Is.EqualTo(100));
            Assert.That(File.Exists(path + ".mp4"), Is.False);
            using var zip = new ZipFile(path + ".zip") { Password = "secret" };
            var entry = zip.Cast<ZipEntry>().Single();
            Assert.That(entry.IsCrypted, Is.True);
            Assert.That(new StreamReader(zip.GetInputStream(entry)).ReadToEnd(), Does.Contain(Entrance));
        }

        /// <summary>Exports the interval of the camera's archive as MP4 (under the password, when one is given) through the
        /// client's export processor, and waits for the job to end (a failed one has no files).</summary>
        private IExportProcessAdapter export(string path, TimeRange interval, string password)
        {
            var settings = new Mock<IBaseExportSettings> { DefaultValue = DefaultValue.Mock };
            settings.SetupGet(s => s.TextFont).Returns(SystemFonts.DefaultFont);
            settings.SetupGet(s => s.SubtitleCast).Returns(new Norvivio.Bl.Mmexport.SubtitleInfo());
            var request = new Mock<IExportToFileRequest> { DefaultValue = DefaultValue.Mock };
            request.SetupAllProperties();
            request.SetupGet(r => r.CameraAdapter).Returns(_camera);
            request.SetupGet(r => r.Archives).Returns(_archives);
            request.SetupGet(r => r.ExportSettings).Returns(settings.Object);
            request.SetupGet(r => r.ExportMaskFilter).Returns(new Dictionary<string, Norvivio.Bl.Mmexport.TrackFilter>());
            request.SetupGet(r => r.IsVideoFragment).Returns(true);
            request.SetupGet(r => r.IsNeedToProtect).Returns(password != null);
            request.SetupGet(r => r.ExportFileExtension).Returns(password != null ? "zip" : "mp4");
            request.Object.TrackDetectors = new string[0];
            request.Object.FileFormat = EOutputFormat.MP4;
            request.Object.Password = password;
            request.Object.Notes = "";
            request.Object.CurrentSelection = interval;
            request.Object.ExportFilePath = path;
            using var processor = new ExportToFileProcessor();
            var adapter = (IExportProcessAdapter)processor.CreateAdapterAsync(request.Object).Result;
            // Listened to a moment after the adapter is had, as 119's ExportPanelController does from the UI thread (a failed
            // session's error goes to the notification bar).
            Thread.Sleep(200);
            _errorsHeard = 0;
            adapter.ErrorOccurred += (sender, e) => _errorsHeard++;
            Assert.That(SpinWait.SpinUntil(() => adapter.IsActionFinish, TimeSpan.FromSeconds(20)), Is.True);
            return adapter;
        }
    }
}
