/*
 * Describes one human skeleton detected in a container viewport as a set of line segments copied
 * from a HumanBoneObject, with its bounding box computed from the segment endpoints. UniqueId is
 * built lazily from type, viewport and object id, and the explicit Clone copies the fields into a
 * fresh instance through the private constructor.
 */
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;


namespace DRAREREX.System.Video.OpenGL.Model
{
	/// <summary>
	///     Vmda objects - bone
	/// </summary>
	public class VmdaBoneObjectInfo : IVmdaObjectInfo
	{
		private VmdaBoneObjectInfo()
		{
		}

		/// <summary>
		///     Constructs instance with specified NGP Object
		/// </summary>
		/// <param name="ngpViewportId">Id of source NGP viewport</param>
		/// <param name="ngpVmdaObject">A NGP object with information</param>
		public VmdaBoneObjectInfo(int ngpViewportId, HumanBoneObject ngpVmdaObject)
		{
			NgpViewportId = ngpViewportId;
			ObjectId = ngpVmdaObject.Id;
			// Segments go into a new array of new VmdaObjectSegment values built from each source
			// segment's Start and End.
			Segments = ngpVmdaObject.Segments.Select(s => new VmdaObjectSegment(s.Start, s.End)).ToArray();
			// The timestamp is stored in local time.
			Timestamp = ngpVmdaObject.Timestamp.ToLocalTime();
		}

		public int NgpViewportId { get; private set; }
		public int ObjectId { get; private set; }
		public int? UniqueVmdaObjectId => null;
		public VmdaObjectType ObjectType => VmdaObjectType.Human;

		private string _uniqueId;
		public string UniqueId => _uniqueId ?? (_uniqueId = $"{ObjectType}_{NgpViewportId}_{ObjectId}");

		public VmdaObjectSegment[] Segments { get; private set; }
		public DateTime Timestamp { get; set; }

		/// <summary>
		/// Bounds take the min or max over both ends of every segment, and an empty Segments array
		/// makes LINQ Min/Max throw InvalidOperationException. For example, segments
		/// (0.2,0.5)-(0.4,0.1) and (0.3,0.9)-(0.6,0.6) give Left 0.2, Right 0.6, Top 0.1, Bottom
		/// 0.9.
		/// </summary>
		public double Left => Math.Min(Segments.Min(o => o.Start.X), Segments.Min(o => o.End.X));
		public double Right => Math.Max(Segments.Max(o => o.Start.X), Segments.Max(o => o.End.X));

		public double Top => Math.Min(Segments.Min(o => o.Start.Y), Segments.Min(o => o.End.Y));
		public double Bottom => Math.Max(Segments.Max(o => o.Start.Y), Segments.Max(o => o.End.Y));

		public Temperature ObjectTemperature => null;

		/// <summary>
		/// _uniqueId isn't copied; the clone rebuilds the same string from the copied fields on
		/// first use.
		/// </summary>
		IVmdaObjectInfo IVmdaObjectInfo.Clone() => new VmdaBoneObjectInfo {
			NgpViewportId = NgpViewportId,
			ObjectId = ObjectId,
			Segments = Segments.ToArray(),
			Timestamp = Timestamp
		};
	}
}
