/*
 * Relays archive playback requests from callers to subscribers, without keeping any state: each
 * public Set method raises the matching event on this instance through Call. Position requests
 * carry the viewport id and position packed into a Pair. Because the class implements both the
 * subscriber and publisher interfaces, one instance can link the two sides.
 */
using System;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;

namespace DRAREREX.System.Video.Controllers
{
  public class EventsObserver : IArchiveEventsSubscriber, IArchiveEventsPublisher
  {
    #region Events

    public event DataEventHandler<Pair<int, DateTime>> ChangeArchivePositionRequested;
    public event EventHandler StopArchivePlaybackRequested;

    #endregion Events

    #region Methods

    public void SetRequestForChangingArchivePosition(int viewportId, DateTime position)
    {
      onChangeArchivePositionRequested(viewportId, position);
    }

    public void SetRequestForStopArchivePlayback()
    {
      onStopArchivePlaybackRequested();
    }

    private void onStopArchivePlaybackRequested()
    {
      StopArchivePlaybackRequested.Call(this);
    }

    private void onChangeArchivePositionRequested(int viewportId, DateTime position)
    {
      // The viewport id goes in the first slot of the Pair and the position in the second, so
      // handlers read them in that order.
      ChangeArchivePositionRequested.Call(this, new Pair<int, DateTime>(viewportId, position));
    }

    #endregion Methods
  }
}
