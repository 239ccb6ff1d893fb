/*
 * Two data holders pass detector results around: each pairs a track id with DetectorEventArgs, and
 * the first also carries an event Guid and an alert-update flag. Values are set once in the
 * constructors without checks, so null arguments are stored as given.
 */
using System;
using garvito.ngp.BusinessLayer.Impl;

namespace DRAREREX.Framework.UI.Utility
{
	public class DetectorUpdateDetailsCommandResults
	{
		public short TrackId { get; private set; }
		public Guid EventGuid { get; private set; }
		public DetectorEventArgs DetectorEventArgs { get; private set; }
		public bool IsAlertUpdated { get; private set; }

		public DetectorUpdateDetailsCommandResults(short trackId, Guid eventGuid, DetectorEventArgs detectorEventArgs,
			bool isAlertUpdated)
		{
			TrackId = trackId;
			EventGuid = eventGuid;
			DetectorEventArgs = detectorEventArgs;
			IsAlertUpdated = isAlertUpdated;
		}
	}

	/// <summary>
	/// Holds the same track id and event arguments without the event Guid or the alert flag.
	/// </summary>
	public class DetectorMetadataUpdateInfo
	{
		public short TrackId { get; private set; }
		public DetectorEventArgs DetectorEventArgs { get; private set; }

		public DetectorMetadataUpdateInfo(short trackId, DetectorEventArgs detectorEventArgs)
		{
			TrackId = trackId;
			DetectorEventArgs = detectorEventArgs;
		}
	}
}
