/*
 * Declares looped archive playback. After a timeline and an archive events subscriber are set,
 * RepeatArchiveSection takes a span length in seconds and a repeat count, and StopLoop ends the
 * loop.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;

namespace DRAREREX.System.Video.Contracts.Controllers.Archive
{
	public interface ILoopPlayController
	{
		void SetTimeline(IHorizontalTimeline timeline);
		void SetArchiveEventsSubscriber(IArchiveEventsSubscriber archiveEventsSubscriber);

		void RepeatArchiveSection(
			int durationInSeconds,
			int count);

		void StopLoop();
		void Start();
		void Dispose();
	}
}
