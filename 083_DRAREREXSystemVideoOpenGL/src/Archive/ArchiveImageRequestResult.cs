/*
 * Carries the immutable outcome of one archive image request as ArchiveImagesReceiver builds it.
 * Texture stays null for empty or cancelled results and when the receiver does not capture
 * textures. TrackingObjects is never null from that receiver, and Position is DateTime.MinValue
 * for empty results.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.System.Video.OpenGL.Archive
{
	public class ArchiveImageRequestResult
	{
		public ArchiveImageRequest Request { get; }

		public ICollection<IDetectorTrackingObject> TrackingObjects { get; }

		public IVideoTexture? Texture { get; }

		public bool IsEmpty { get; }

		public DateTime Position { get; }

		public int ViewportId { get; }

		public ArchiveImageRequestResult(int viewportId, ArchiveImageRequest request, DateTime position, IVideoTexture? texture, ICollection<IDetectorTrackingObject> trackingObjects, bool isEmpty)
		{
			ViewportId = viewportId;
			Texture = texture;
			TrackingObjects = trackingObjects;
			Request = request;
			Position = position;
			IsEmpty = isEmpty;
		}
	}
}
