/*
 * Holds an archive fragment and a playback point inside it, derived from a seek position.
 * Beginning and middle both map to the fragment start and end maps to the fragment end, so
 * GetSeekPosition later reports beginning for either of the first two. AdjustToRecordStart moves
 * the fragment start to where an overlapping record begins and keeps the same seek side.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model
{
	public class FragmentPosition
	{
		public FragmentPosition(
			TimeRange fragment,
			SeekPosition position)
		{
			// Fragment must be assigned first, because getPositionTime reads its bounds.
			Fragment = fragment;
			Position = getPositionTime(position);
		}

		public TimeRange Fragment { get; private set; }
		public DateTime Position { get; private set; }

		public void AdjustToRecordStart(TimeRange archiveRecordFragment)
		{
			if (!Fragment.IsIntersectWith(archiveRecordFragment))
				return;

			var intersect = Fragment.GetIntersectWith(archiveRecordFragment);
			// The seek side is read before Fragment changes, since GetSeekPosition compares
			// Position with the old bounds. For example, fragment 10:00–10:10 positioned at 10:00,
			// against a record from 10:03, becomes 10:03–10:10 with the position at 10:03.
			var seekPosition = GetSeekPosition();
			Fragment = new TimeRange(intersect.Begin, Fragment.End);
			Position = getPositionTime(seekPosition);
		}

		public SeekPosition GetSeekPosition()
		{
			if (Position == Fragment.Begin)
				return SeekPosition.SEEK_POSITION_FROM_BEGINNING;
			else if (Position == Fragment.End)
				return SeekPosition.SEEK_POSITION_FROM_END;
			else // playback point set on Middle of selection
				return SeekPosition.SEEK_POSITION_FROM_MIDDLE;
		}

		private DateTime getPositionTime(SeekPosition position)
		{
			var result = DateTime.MinValue;
			switch (position)
			{
				case SeekPosition.SEEK_POSITION_FROM_BEGINNING:
				case SeekPosition.SEEK_POSITION_FROM_MIDDLE:
					result = Fragment.Begin;
					break;
				case SeekPosition.SEEK_POSITION_FROM_END:
					result = Fragment.End;
					break;
				default:
					Guard.ThrowValueNotSupported(position, nameof(SeekPosition));
					break;
			}
			return result;
		}
	}
}
