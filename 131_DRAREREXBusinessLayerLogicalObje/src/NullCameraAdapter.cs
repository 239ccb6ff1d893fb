using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Archive;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using ICamera = garvito.ngp.BusinessLayer.ICamera;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    /// <summary>
    /// The camera adapter of a cell or channel that shows no camera: one shared, empty adapter (IsEmpty) with no
    /// camera, devices, archives or settings; callers tell it from a real one by its type.
    /// </summary>
    public class NullCameraAdapter : BaseCameraAdapter
    {
        public static NullCameraAdapter Instance { get; } = new NullCameraAdapter();

        private NullCameraAdapter()
            : base(true)
        {
        }

        public override IComponentIdentity Identity { get; } = new NullComponentIdentity();

        public override ComponentType Type => ComponentType.NullComponent;

        public override bool IsDisposed => false;

        public override string NodeName => string.Empty;

        public override string Name => string.Empty;

        public override string DisplayName => string.Empty;

        public override void SetCamera(ICamera camera)
        {
        }

        public override IEnumerable<ISpeaker> Speakers => Enumerable.Empty<ISpeaker>();

        public override IEnumerable<IMicrophone> Microphones => Enumerable.Empty<IMicrophone>();

        public override IEnumerable<IRelay> Relays => Enumerable.Empty<IRelay>();

        public override IEnumerable<IRay> Rays => Enumerable.Empty<IRay>();

        public override IEnumerable<ITelemetry> Telemetries => Enumerable.Empty<ITelemetry>();

        public override bool CanAccessToMomentQuest => false;

        public override IEnumerable<IArchiveDataSource> GetAvailableArchiveDataSources(bool excludeStoryBoards = false)
        {
            return Enumerable.Empty<IArchiveDataSource>();
        }

        public override IImmervisionPanomorphSettings PanomorphSettings => null;

        public override IPrivacyMaskSettings PrivacyMaskSettings => null;

        public override IOverlayTextSettings OverlayTextSettings
        {
            get => null;
            set { }
        }

        public override bool IsVideoSourceLinked => false;

        public override bool IsArmed => false;

        public override string Watermark => string.Empty;

        public override IEnumerable<IMicrophone> GetAvailableMicrophones(EMicrophoneAccess microphoneAccess, bool requireEnabled = true)
        {
            return Enumerable.Empty<IMicrophone>();
        }

        public override Task<(GetHistory2Response.Types.EResult, IEnumerable<TimeRange>)> QueryArchive2Async(
            IEnumerable<IArchiveDataSource> archives, GetHistory2Request.Types.EScanMode scanMode, TimeRange range,
            int limit, TimeSpan minGap, CancellationToken token)
        {
            return Task.FromResult((GetHistory2Response.Types.EResult.Full, Enumerable.Empty<TimeRange>()));
        }

        public override bool TryGetLastArchiveBorder(IEnumerable<IArchiveDataSource> archives, out TimeRange archiveBorder)
        {
            archiveBorder = TimeRange.Empty;
            return false;
        }

        public override Task<TimeRange> QueryArchiveBorderAsync(IEnumerable<IArchiveDataSource> archives, CancellationToken token, bool forceRefresh = false)
        {
            return Task.FromResult(TimeRange.Empty);
        }

        public override Task<IEnumerable<DateTime>> QueryCalendarAsync(IEnumerable<IArchiveDataSource> archives, TimeRange range, CancellationToken token)
        {
            return Task.FromResult(Enumerable.Empty<DateTime>());
        }
    }
}
