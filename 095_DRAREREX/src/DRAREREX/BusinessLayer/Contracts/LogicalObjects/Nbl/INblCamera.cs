using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using System;
using System.Collections.Generic;
using System.Drawing;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.Mmexport;
using Norvivio.Bl.Security;
using System.Threading.Tasks;
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl
{
    /// <summary>
    /// Camera contract that joins the component, display and equality views of a camera.
    /// </summary>
    public interface INblCamera : ICamera, IFriendlyNamedObject, IEquatable<INblCamera>, IEquatable<Camera>
    {
        /// <summary>
        /// Gets the name of the built-in device.
        /// </summary>
        string IpDeviceName { get; }

        /// <summary>
        /// Sets the recording state of the camera's storage.
        /// </summary>
        void SetStorageRecordState(StorageRecordState state);

        /// <summary>
        /// Builds archive export sources from the given archives, bounded by the time range.
        /// </summary>
        ArchiveMode.Types.Source[] MakeExportSources(IEnumerable<IArchiveDataSource> archives, SourceSetting sourceSetting, TimeRange timeRange);

        /// <summary>
        /// Builds live export sources, so no archives or time range are needed.
        /// </summary>
        LiveMode.Types.Source[] MakeExportSources(SourceSetting sourceSetting);

        int GetMaxFps();

        /// <summary>
        /// The Nbl collections list the camera's rays and relays (ICamera lists its detectors,
        /// PTZ units and speakers).
        /// </summary>
        IEnumerable<Ray> NblRays { get; }

        IEnumerable<Relay> NblRelays { get; }

        /// <summary>
        /// Coordinates of the camera's geo location (ICamera gives its azimuth and position).
        /// </summary>
        float GeoLocationLatitude { get; }

        float GeoLocationLongitude { get; }
    }
}
