/*
 * Feeds the titles of one text source into a titles view. An observable over the video data's
 * TextEventSourceDataChanged event maps each event to its sample, starts with the last stored
 * title for that source, and passes only null samples or samples from that source on to SetTitles.
 * Dispose ends the subscription, which removes the event handler.
 */
using System;
using System.Reactive.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame.Titles
{
    internal class MonitorContainerTextEventSourceSink : IDisposable
    {

        public MonitorContainerTextEventSourceSink(ITitlesView view, IVideoData videoData, string textSource)
        {
            _disposable = Observable.FromEventPattern<TextEventSourceDataChangedEventArgs>(
                    ev => videoData.TextEventSourceDataChanged += ev,
                    ev => videoData.TextEventSourceDataChanged -= ev)
                .Select(evp => evp.EventArgs.Sample)
                .StartWith(videoData.LastTitleObject(textSource))
                .Where(data => data == null || data.TextSource == textSource)
                .Subscribe(view.SetTitles);
        }

        public void Dispose()
        {
            _disposable.Dispose();
        }

        private readonly IDisposable _disposable;
    }
}
