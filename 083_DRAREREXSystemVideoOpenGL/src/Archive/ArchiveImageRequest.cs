/*
 * Describes one request for a single archive frame of a camera at a given position. The short
 * constructor fills in the camera's available archive sources itself. Both constructors resolve
 * the video channel from the camera for those archives and the optional detector. Equality uses
 * only the camera name and the position, so Id, Attempt, SentTime and Archives are ignored, and
 * both operators route to Equals.
 */
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Archive
{
	public class ArchiveImageRequest : IArchiveImageRequest
	{
		public Guid Id { get; }

		public string VideoChannel { get; }

		public ICameraAdapter Camera { get; }

		public IArchiveDataSource[] Archives { get; }

		public DateTime Position { get; }

		/// <summary>
		/// Starts at 1; ArchiveImagesReceiver increments it on each retry and stops retrying once
		/// it reaches that class's limit of 3.
		/// </summary>
		public int Attempt { get; set; } = 1;

		public DateTime SentTime { get; set; } = DateTime.UtcNow;

		public ArchiveImageRequest(ICameraAdapter camera, DateTime position, Guid id, string? detector)
			: this(camera, camera.GetAvailableArchiveDataSources(false).ToArray(), position, id, detector)
		{
		}

		public ArchiveImageRequest(ICameraAdapter camera, IArchiveDataSource[] archives, DateTime position, Guid id, string? detector = null)
		{
			Id = id;
			Camera = camera;
			Archives = archives;
			Position = position;
			VideoChannel = camera.GetVideoChannelFor(archives, detector);
		}

		public override bool Equals(object? obj)
		{
			if (!(obj is ArchiveImageRequest archiveImageRequest))
			{
				return false;
			}
			// Two requests with different Ids but the same camera name and position compare equal,
			// which is how the receiver matches its current request.
			if (archiveImageRequest.Camera.Name == Camera.Name)
			{
				return archiveImageRequest.Position == Position;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(Camera.Name, Position);
		}

		public static bool operator ==(ArchiveImageRequest? a, ArchiveImageRequest? b)
		{
			// Also covers both sides being null, which returns true before the null checks below.
			if (ReferenceEquals(a, b))
			{
				return true;
			}
			if (a is null || b is null)
			{
				return false;
			}
			return a.Equals(b);
		}

		public static bool operator !=(ArchiveImageRequest? a, ArchiveImageRequest? b)
		{
			return !(a == b);
		}
	}
}
