using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Kernel;
using Moq;
using NUnit.Framework;
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.BusinessLayer.NGP;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Bookmarks;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.OpenGL;
using DRAREREX.System.Video.OpenGL.AsyncProcessor;
using EState = Norvivio.Bl.Events.AlertState.Types.EState;
using EEventType = Norvivio.Bl.Events.EEventType;
using Bookmark = Norvivio.Bl.Bookmarks.Bookmark;

namespace NgpServer.Tests
{
    /// <summary>
    /// Event search, alerts, bookmarks, PTZ and the recording state of the archive
    /// over the server stand-in, logged
    /// in as the client logs in: each camera's motion detector has triggered every twenty minutes of the three hours
    /// before the stand-in's start, at ten minutes past.
    /// </summary>
    public partial class EventTests
    {
        private const string Entrance = "hosts/Node1/DeviceIpint.1/SourceEndpoint.video:0:0";
        private const string Hall = "hosts/Node1/DeviceIpint.3/SourceEndpoint.video:0:0";
        private Program.Running _server;
        private DateTime _start;
        private ConfigurationStorage _localSettings;
        private RootCollection _roots;
        private BusinessLayerProvider _provider;
        private ICameraAdapter _camera;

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
            _localSettings = new ConfigurationStorage(false);
            ServiceLocator.RegisterInstance<IConfigurationStorage>(_localSettings);
            ServiceLocator.RegisterInstance<ICameraConfigurationRepository>(new DRAREREX.BusinessLayer.Configuration.CameraConfigurationRepository());
            ServiceLocator.RegisterInstance<IObjectNamingService>(new ObjectNamingService());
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
        }

        [OneTimeTearDown]
        public async Task LogOff()
        {
            _provider?.Dispose();
            _roots?.Dispose();
            ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
            ServiceLocator.UnregisterInstance<IApplicationEnvironment>();
            ServiceLocator.UnregisterInstance<IHostNamesList>();
            ServiceLocator.UnregisterInstance<IConfigurationStorage>();
            ServiceLocator.UnregisterInstance<ICameraConfigurationRepository>();
            ServiceLocator.UnregisterInstance<IObjectNamingService>();
            ServiceLocator.UnregisterInstance<DRAREREX.BusinessLayer.Contracts.Map.IMapManager>();
            ServiceLocator.UnregisterInstance<DRAREREX.Framework.UI.Contracts.ThemeManagement.IResourceManager>();
            _localSettings.Dispose();
            await _server.StopAsync();
        }

        [Test]
        public async Task AnEventSearch_ListsTheDetectorsTriggeringsInTheInterval_AndNoneInAnIntervalWithout()
        {
            var found = (await search(Entrance, EEventType.Detector, _start.AddMinutes(-65), _start.AddMinutes(-5))).Cast<DetectorSystemEvent>().ToArray();
            Assert.That(found.Select(e => Math.Round((e.EventTime.ToLocalTime() - _start).TotalMinutes)), Is.EquivalentTo(new[] { -50.0, -50, -30, -30, -10, -10 }));
            Assert.That(found.Select(e => e.State).Distinct(), Is.EquivalentTo(new[] { DetectorEvent.Types.AlertState.Began, DetectorEvent.Types.AlertState.Ended }));
            Assert.That(found.Select(e => e.Detector).Distinct(), Is.EqualTo(new[] { "hosts/Node1/DeviceIpint.1/AVDetector.1/EventSupplier" }));
            Assert.That(await search(Entrance, EEventType.Detector, _start.AddHours(-4), _start.AddMinutes(-190)), Is.Empty);
        }

        /// <summary>The system journal's words filter lists only the events whose text holds each word, each with its description.</summary>
        [Test]
        public async Task AJournalSearchForWords_ListsTheEventsHoldingThem_EachWithItsDescription()
        {
            Task<IEnumerable<ISystemEvent>> words(params string[] texts) => _provider.SystemEventsHistoryManager.RequestEventsAsync(_camera.Root,
                _start.AddMinutes(-65), _start.AddMinutes(-5), new SearchFilterArray { Filters = { new SearchFilter { Texts = { texts } } } }, CancellationToken.None);
            Assert.That((await words("entrance", "began")).Select(e => e.LocalizationText), Is.EqualTo(Enumerable.Repeat("Motion on Entrance: motion began", 3)));
            Assert.That(await words("zzzz"), Is.Empty);
        }

        /// <summary>
        /// A search for detector events offers the detectors whose events begin and end (007 GetOccasionalEvents, for
        /// 133's initiator list); the one offered takes the triggerings the archive timeline loads (083).
        /// </summary>
        [Test]
        public void ADetectorEventSearch_OffersTheCamerasMotionDetector_AndTakesItsTriggerings()
        {
            var offered = _camera.Camera.NblDetectors.Where(d => d.GetOccasionalEvents().Any()).ToArray();
            Assert.That(offered.Select(d => d.AccessPoint), Is.EqualTo(new[] { "hosts/Node1/DeviceIpint.1/AVDetector.1/EventSupplier" }));
            var request = new SearchFragmentEventFilter();
            request.Initiators.Clear();
            request.Initiators.Add(new SearchFragmentEventFilter.Initiator { AlertFlagType = DRAREREX.BusinessLayer.Contracts.EventFilter.DetectorEvents, Detector = offered[0] });

            var found = new List<ITimelineTrackDetectorTriggeringData>();
            var done = new ManualResetEventSlim();
            using (var processor = new QueryDetectorTriggeringAsyncProcessor())
            {
                processor.RequestPartiallyCompleted += (s, e) => { lock (found) found.AddRange(e.Value); };
                processor.RequestStateChanged += (s, e) => { if (e.Data.State == RequestState.Completed) done.Set(); };
                processor.QueryDetectorTriggeringAsync(_camera, Guid.NewGuid(), new TimeRange(_start.AddMinutes(-65), _start.AddMinutes(-5)), false);
                Assert.That(done.Wait(TimeSpan.FromSeconds(20)), Is.True);
            }
            Assert.That(found.Count, Is.EqualTo(6));
            Assert.That(found.Where(new SearchFragmentDataFilter(request).ShouldDetectorEventBeDisplayed).Count(), Is.EqualTo(6));
        }

        [Test]
        public void TheCamerasArchive_ShowsAsRecording_FromTheStateTheEventChannelSends()
        {
            Assert.That(SpinWait.SpinUntil(() => _camera.IsRecordingActive, TimeSpan.FromSeconds(10)), Is.True);
        }

        [Test]
        public async Task AnAlertRaisedOnACamera_IsReviewedEscalatedAndClosed_AndTheServerKeepsEachStep()
        {
            var alerts = _provider.AlertManager;
            Assert.That(await alerts.RaiseAlertAsync(_camera.Domain, Entrance), Is.True);
            var alert = waitFor(() => alerts.Live.Items.SingleOrDefault(a => a.CameraName == Entrance));
            Assert.That(alert.Pending, Is.True);
            async Task<AlertState> serverState() => (await alerts.QueryAlertsAsync(_camera.Domain, new[] { Entrance },
                new TimeRange(_start.AddMinutes(-1), DateTime.Now.AddMinutes(1)), CancellationToken.None)).Single(a => a.Id == alert.Id).State;

            Assert.That(await alerts.BeginAlertReviewAsync(alert.Id), Is.True);
            var state = await serverState();
            Assert.That((state.State, state.Reviewer), Is.EqualTo((EState.Viewed, "root")));

            // An escalation is the server's to apply: the client's alert takes it from the event channel.
            Assert.That(await alerts.EscalateAlertAsync(alert.Id, EAlertPriority.ApMedium, ""), Is.True);
            state = await serverState();
            Assert.That((state.State, state.Priority), Is.EqualTo((EState.Pending, EAlertPriority.ApMedium)));
            // Read back from the live list: an alert the 10 s poll listed first is replaced there when its pushed event comes.
            waitFor(() => alerts.Live.Items.SingleOrDefault(a => a.Id == alert.Id && a.Priority == EAlertPriority.ApMedium));

            Assert.That(await alerts.CompleteAlertReviewAsync(alert.Id, AlertState.Types.ESeverity.SvAlarm, "Intruder"), Is.True);
            state = await serverState();
            Assert.That((state.State, state.Severity, state.Bookmark.Message), Is.EqualTo((EState.Closed, AlertState.Types.ESeverity.SvAlarm, "Intruder")));
            Assert.That(await alerts.BeginAlertReviewAsync(alert.Id), Is.False);
            waitFor(() => alerts.Live.Items.Any(a => a.Id == alert.Id) ? null : alert);
        }

        [Test]
        public async Task AnOperatorsAlert_IsSearchedAsAUserAlert()
        {
            // The archive track places a searched alert by its reason (083 TrackDataUpdaterAlertPart): one with none is dropped.
            var alerts = _provider.AlertManager;
            Assert.That(await alerts.RaiseAlertAsync(_camera.Domain, Hall), Is.True);
            var found = await alerts.QueryAlertsAsync(_camera.Domain, new[] { Hall }, new TimeRange(_start.AddMinutes(-1), DateTime.Now.AddMinutes(1)), CancellationToken.None);
            Assert.That(found.Select(a => a.CheckReasonMask(AlertReasonMask.UserAlert)), Is.EqualTo(new[] { true }));
        }

        [Test]
        public async Task ABookmarkOnTheArchive_IsCreatedListedAndDeleted()
        {
            var service = _camera.Root.BookmarkService;
            var created = await service.CreateBookmarkAsync(new Bookmark
            {
                Message = "Door left open",
                Range = new TimeRange(_start.AddHours(-1), _start.AddHours(-1).AddMinutes(1)).LocalToTimeRangeTS(),
                CameraDescriptions = new CameraDescriptions { Descriptions = { new CameraDescription { CameraAccessPoint = Entrance } } }
            }, CancellationToken.None);
            Assert.That(created.Id, Is.Not.Empty);
            Task<Bookmark[]> list(string camera, TimeRange range) => service.ListBookmarksAsync(new Filter { CameraAccessPoints = { camera } }, range, CancellationToken.None);
            Assert.That((await list(Entrance, new TimeRange(_start.AddHours(-2), _start))).Select(b => (b.Id, b.Message)), Is.EqualTo(new[] { (created.Id, "Door left open") }));
            Assert.That(await list(Entrance, new TimeRange(_start.AddMinutes(-30), _start)), Is.Empty);
            Assert.That(await list(Hall, new TimeRange(_start.AddHours(-2), _start)), Is.Empty);

            Assert.That(await service.RemoveBookmarkAsync(created, CancellationToken.None), Is.True);
            Assert.That(await list(Entrance, new TimeRange(_start.AddHours(-2), _start)), Is.Empty);
        }

        [Test]
        public async Task ABookmarkMadeThroughTheObserver_ComesBackFromTheServerUnderItsOwnId_AndGoesWhenRemoved()
        {
            var events = new List<string>();
            using var observer = new BookmarkObserver(_roots);
            observer.BookmarkAdded += (s, e) => { lock (events) events.Add("added " + e.Data.Id); };
            observer.BookmarkRemoved += (s, e) => { lock (events) events.Add("removed " + e.Data); };
            var bookmark = new Bookmark
            {
                Id = Guid.NewGuid().ToString(),
                Message = "Gate left open",
                Range = new TimeRange(_start.AddHours(-3), _start.AddHours(-3).AddMinutes(1)).LocalToTimeRangeTS(),
                CameraDescriptions = new CameraDescriptions { Descriptions = { new CameraDescription { CameraAccessPoint = Entrance } } }
            };
            string[] seen() { lock (events) return events.ToArray(); }
            Task<Bookmark[]> list() => _camera.Root.BookmarkService.ListBookmarksAsync(new Filter { CameraAccessPoints = { Entrance } },
                new TimeRange(_start.AddHours(-4), _start.AddHours(-2.5)), CancellationToken.None);

            // The observer's bookmark filter reaches the server's subscription after the proxy's 500 ms throttle.
            await Task.Delay(TimeSpan.FromSeconds(2));

            // Announced at once, then again when the server's own change event is read back.
            observer.AddBookmark(bookmark);
            waitFor(() => seen().Count(e => e == "added " + bookmark.Id) == 2 ? events : null);
            Assert.That(seen(), Has.No.Member("removed " + bookmark.Id));
            Assert.That((await list()).Select(b => b.Id), Has.Member(bookmark.Id));

            observer.RemoveBookmark(bookmark);
            Assert.That(seen().Last(), Is.EqualTo("removed " + bookmark.Id));
            waitFor(() => list().Result.Any(b => b.Id == bookmark.Id) ? null : events);
        }

        [Test]
        public async Task ThePtzCamera_MovesAndRecallsItsPreset_AndTheServerRecordsEachCommand()
        {
            var ptz = (await _provider.GetCameraAdapterAsync(Hall)).Telemetries.Single();
            var session = (await ptz.AcquireSessionAsync()).Session;
            try
            {
                Assert.That(session.AbsoluteMove(new AbsolutePositionInformation(100, 20, 3, 7)), Is.True);
                Assert.That(session.SetupPreset(1, "Door"), Is.True);
                Assert.That(session.Move(TelemetryParamMode.VecMode, 0.5, 0), Is.True);
                session.AreaZoom(new RectangleF(0.25f, 0.25f, 0.5f, 0.5f));
                Assert.That(session.AbsoluteMove(new AbsolutePositionInformation(0, 0, 1, 7)), Is.True);
                Assert.That(session.RecallPreset(1, 1), Is.True);
                Assert.That(session.RecallPreset(2, 1), Is.True);
            }
            finally
            {
                session.ReleaseSession();
            }
            var position = await ptz.GetAbsolutePositionAsync();
            Assert.That((position.Pan, position.Tilt, position.Zoom), Is.EqualTo((100, 20, 3)));
            Assert.That(await ptz.GetPresetsInfoAsync(), Is.EqualTo(new Dictionary<int, string> { { 1, "Door" } }));
            var recorded = (await search(Hall, EEventType.EtPtzevent, _start, DateTime.Now.AddMinutes(1))).Cast<PtzSystemEvent>().OrderBy(e => e.EventTime);
            Assert.That(recorded.Select(e => e.Reason), Is.EqualTo(new[]
            {
                PTZEvent.Types.Reason.ManualMoved, PTZEvent.Types.Reason.ManualMoved, PTZEvent.Types.Reason.ManualMoved,
                PTZEvent.Types.Reason.ManualMoved, PTZEvent.Types.Reason.PresetMoved, PTZEvent.Types.Reason.PresetError
            }));
        }

        [Test]
        public async Task ThePtzCamerasTelemetryService_OffersTheModesOfItsCapabilities()
        {
            using var service = await _provider.GetTelemetryServiceAsync(await _provider.GetCameraAdapterAsync(Hall));
            try
            {
                Assert.That(service.GetAvailableTelemetryMode(), Is.EqualTo(AvailableTelemetryMode.ContinuousJoystick | AvailableTelemetryMode.ContinuousZoomLever |
                    AvailableTelemetryMode.AbsoluteMoveMode | AvailableTelemetryMode.AbsoluteZoomMode | AvailableTelemetryMode.PresetMode));
            }
            finally
            {
                service.ReleaseSession();
            }
        }

        /// <summary>A channel put into archive (119 ControllerManager) is journaled as the user's audit event, which the journal lists.</summary>
        [Test]
        public async Task AnArchiveViewed_IsJournaledAsTheUsersAuditEvent()
        {
            await _camera.Root.AuditJournalService.AddArchiveViewingEventAsync(_camera.Name, _camera.DefaultOrFirstArchive.Name);
            var audited = (await _provider.SystemEventsHistoryManager.RequestEventsAsync(_camera.Root, _start, DateTime.Now.AddMinutes(1),
                new SearchFilterArray(), CancellationToken.None)).OfType<AuditSystemEvent>().Single();
            Assert.That((audited.LocalizationText, audited.CameraName), Is.EqualTo(("Archive AliceBlue of Entrance viewed by root", Entrance)));
        }

        /// <summary>
        /// A time zone (a weekly schedule) added on the domain's scheduled recording page (111) and the NTP server set on its
        /// page are kept by the server: the next login's time zones (017) list the zone, and the NTP page reads the server back.
        /// </summary>
        [Test]
        public async Task ATimeZoneAdded_IsListedAtTheNextLogin_AndTheNtpServerSetIsReadBack()
        {
            var night = new Norvivio.Bl.Tz.TimeZone { Id = Guid.NewGuid().ToString(), Name = "Night", Intervals = { new Norvivio.Bl.Tz.TZInterval { Id = Guid.NewGuid().ToString(),
                Start = new Norvivio.Bl.Tz.TZStartPoint { Year = -1, Month = -1, DayOfMonth = -1, Hour = 22, DayOfWeek = 1 }, LengthSeconds = 8 * 3600 } } };
            await _camera.Root.TimeZoneManager.ChangeTimeZonesAsync(new Norvivio.Bl.Tz.ChangeTimeZonesRequest { AddedZones = { night } });
            using var next = new TimeZoneManagerProxy(_camera.Root);
            Assert.That(waitFor(() => next.TimeZones.Lookup(night.Id).ValueOrDefault()), Is.EqualTo(night));
            next.SetNTP(new Norvivio.Bl.Tz.NTP { NtpUrl = "127.0.0.1", SyncIpDevices = true });
            Assert.That(_camera.Root.TimeZoneManager.GetNTP().NtpUrl, Is.EqualTo("127.0.0.1"));
        }

        /// <summary>
        /// A group added under the domain's root group and joined by a camera, as the configuration's groups page (111
        /// ChangeGroupsTransaction) sends them, is kept by the server: the membership's event makes the client (038) read
        /// the group tree again, and its root folder, the domain's, holds the new folder.
        /// </summary>
        [Test]
        public async Task AGroupAddedAndJoinedByACamera_IsAFolderUnderTheDomainsRootFolder()
        {
            var collections = _camera.Root.DomainComponentCollections;
            var root = waitFor(() => collections.RootGroup.Value);
            // The collections' membership filter reaches the server's subscription after the proxy's 500 ms throttle.
            await Task.Delay(TimeSpan.FromSeconds(2));
            var lobby = new Norvivio.Bl.Groups.Group { GroupId = Guid.NewGuid().ToString(), Name = "Lobby", Parent = root.Id };
            await _camera.Root.Grpc.ExecuteAsync<Norvivio.Bl.Groups.GroupManager.GroupManagerClient, Norvivio.Bl.Groups.ChangeGroupsResponse>(client =>
                client.ChangeGroupsAsync(new Norvivio.Bl.Groups.ChangeGroupsRequest { AddedGroups = { lobby } }));
            await _camera.Root.Grpc.ExecuteAsync<Norvivio.Bl.Groups.GroupManager.GroupManagerClient, Norvivio.Bl.Groups.SetObjectsMembershipResponse>(client =>
                client.SetObjectsMembershipAsync(new Norvivio.Bl.Groups.SetObjectsMembershipRequest { AddedObjects = { new Norvivio.Bl.Groups.Membership { GroupId = lobby.GroupId, Object = Entrance } } }));
            var folder = waitFor(() => collections.RootGroup.Value.Folders.FirstOrDefault(f => f.Id == lobby.GroupId));
            Assert.That((folder.Name, folder.Parent.Value.Id, folder.Parent.Value.Name), Is.EqualTo(("Lobby", root.Id, "Main domain")));
        }

        /// <summary>
        /// The Boards layout's event board comes to the client as its editor saves a board of all events, one empty query
        /// (the any filter, which takes live events too): a board without queries took none while the client ran.
        /// </summary>
        [Test]
        public async Task TheBoardsLayoutsEventBoard_IsABoardOfAllEvents_AsTheEditorSavesIt()
        {
            var snapshot = await new LayoutConfigurationProvider(_provider, _camera.Root).LoadLayoutsSnapshotAsync();
            var boards = snapshot.UserLayouts.Single(l => l.DisplayName == "Boards");
            var events = boards.Cells.Select(c => c.BoardSettings?.BoardParams).OfType<DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams.IEventBoardParams>().Single();
            Assert.That(events.EventQueries.Select(q => q.IsEmpty), Is.EqualTo(new[] { true }));
        }

        /// <summary>The events of the type on the camera, found by the client's event history between the local times.</summary>
        private Task<IEnumerable<ISystemEvent>> search(string camera, EEventType type, DateTime begin, DateTime end)
        {
            return _provider.SystemEventsHistoryManager.RequestEventsAsync(_camera.Root, begin, end,
                new SearchFilterArray { Filters = { new SearchFilter { Type = type, Subjects = { camera } } } }, CancellationToken.None);
        }

        private static T waitFor<T>(Func<T> find) where T : class
        {
            T found = null;
            Assert.That(SpinWait.SpinUntil(() => (found = find()) != null, TimeSpan.FromSeconds(20)), Is.True);
            return found;
        }
    }
}
