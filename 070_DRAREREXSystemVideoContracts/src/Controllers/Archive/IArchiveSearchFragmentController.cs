/*
 * Declares a fragment search over the archive. Start binds it to an archive model, a selection
 * manager and a viewport. SearchForAlerts, SearchForMq or SearchForTime then run searches whose
 * results arrive through FragmentsFound, with SearchStarted and SearchFinished reporting the
 * searched range. GetNextResultPortion asks for further results. GetImagesAsync requests images
 * that ImagesReceived delivers keyed by time, and CancelGetImageAsync withdraws pending requests
 * for the given times.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.Video.Contracts.Controllers.Archive
{
	public interface IArchiveSearchFragmentController
	{
		event DataEventHandler<IEnumerable<SearchFragment>> FragmentsFound;
		event DataEventHandler<IDictionary<DateTime, Bitmap>> ImagesReceived;
		event DataEventHandler<TimeRange> SearchStarted;
		event DataEventHandler<TimeRange> SearchFinished;

		RectangleF ZoomBounds { get; }
		bool ShowBookmarksInResults { get; }

		void SearchForAlerts(SearchFragmentEventFilter eventFilter, bool useTimelineRange);

		void SearchForMq(string query, bool useTimelineRange, RectangleF bounds);

		void SearchForTime(int resultCount, bool useTimelineRange);

		void GetImagesAsync(IEnumerable<DateTime> fragments);
		void CancelGetImageAsync(IEnumerable<DateTime> requestTimes);

		void Start(
			IArchiveModel model,
			IArchiveSelectionManager selectionManager,
			short viewport);
		void Stop();

		void ChangeTrack(short track);

		void GetNextResultPortion();
	}
}
