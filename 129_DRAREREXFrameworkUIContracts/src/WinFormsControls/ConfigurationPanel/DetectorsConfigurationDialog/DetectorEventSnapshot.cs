/*
 * Records one detector event: its id, time, details, ended flag, sync id, an optional frame image
 * and an image subscription handle. Equality and hashing use EventId alone, so changing the ended
 * flag or the image does not change identity. GetObjectsBounds gathers rectangles from the
 * details: one per plate hypothesis of a recognition detail and one per detector rectangle. Other
 * detail types are skipped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog
{
	public class DetectorEventSnapshot
	{
		public DetectorEventSnapshot(Guid eventId, IEnumerable<DetectorEventDetail> details, DateTime eventTime, bool ended, Guid multiPhaseSyncId)
		{
			EventId = eventId;
			Details = details;
			EventTime = eventTime;
			IsEnded = ended;
			MultiPhaseSyncId = multiPhaseSyncId;
        }
        
		public bool IsEnded { get; set; }
		
		public Guid EventId { get; }
		
		public Guid MultiPhaseSyncId { get; }
		
		public Bitmap FrameImage { get; set; }
		
		public IEnumerable<DetectorEventDetail> Details { get; }
		
		public DateTime EventTime { get; private set; }
		
		public IDisposable ImageSubscription { get; set; }

		public bool Equals(DetectorEventSnapshot other)
		{
			if (other == null) return false;
			// The same EventId is enough for equality, even when sync id, time or details differ.
			if (other.EventId == EventId) return true;
			return false;
		}

		public override bool Equals(object obj)
		{
			// Null and objects of other types fail the type test, so this path never passes null
			// to the typed Equals.
			if (!(obj is DetectorEventSnapshot)) return false;
			return Equals((DetectorEventSnapshot)obj);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.Hash(23, EventId);
		}

		public IEnumerable<RectangleF> GetObjectsBounds()
		{
			// Null or empty details give an empty sequence rather than a new list.
			if (Details.IsNullOrEmpty()) return Enumerable.Empty<RectangleF>();
			var objectsBounds = new List<RectangleF>();
			Details.ForEach(detail =>
			{
				switch (detail)
				{
					case EAutoRecognition eAutoDetail:
					{
						objectsBounds.AddRange(eAutoDetail.Hypotheses.Select(h => (RectangleF)h.PlateRectangle));
						break;
					}
					case DetectorEventRectangle eRectangle:
					{
						objectsBounds.Add(toRectangle(eRectangle));
						break;
					}
				}
			});
			return objectsBounds;
		}

		private RectangleF toRectangle(DetectorEventRectangle detectorRectangle)
		{
			var left = (float)detectorRectangle.Left;
			var top = (float)detectorRectangle.Top;
			var right = (float)detectorRectangle.Right;
			var bottom = (float)detectorRectangle.Bottom;
			// Converts edges into origin and size; for example, left 10, top 20, right 50, bottom
			// 80 gives width 40 and height 60.
			return new RectangleF(left, top, right - left, bottom - top);
		}
	}
}
