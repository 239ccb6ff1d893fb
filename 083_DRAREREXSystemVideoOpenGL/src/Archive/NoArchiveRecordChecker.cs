/*
 * Keeps a table of viewport ids, each with the local time it was first added, and reports any id
 * that stays too long. A caller adds ids with AddViewport and takes them out with RemoveViewport,
 * UpdateContent or Clear. Nothing here runs on a timer, so the caller must call CheckTimeOut
 * itself; each id still present 5000 ms after it was added raises WaitingTimeExpired once and is
 * then removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    public class NoArchiveRecordChecker
    {
        private const int TIME_OUT = 5000;
        private IDictionary<short, DateTime> _viewports;

        public NoArchiveRecordChecker()
        {
            _viewports = new Dictionary<short, DateTime>();
        }

        public event DataEventHandler<short> WaitingTimeExpired;

        public void CheckTimeOut()
        {
            // The keys go through CreateBufferedIterator rather than being enumerated directly,
            // because the loop removes entries, and removing from a Dictionary while enumerating
            // its Keys directly throws.
            var checkViewports = _viewports.Keys.CreateBufferedIterator();

            DateTime nowTime = DateTime.Now;
            foreach (var viewport in checkViewports)
            {
                // The test is strictly greater, so an id exactly 5000 ms old waits for the next
                // call.
                if ((nowTime - _viewports[viewport]).TotalMilliseconds > TIME_OUT)
                {
                    onWaitingTimeExpired(viewport);
                    _viewports.Remove(viewport);
                }
            }
        }

        public void AddViewport(short viewport)
        {
            if (_viewports.ContainsKey(viewport))
            {
                return;
            }
            // A repeated add keeps the first timestamp, so adding an id again does not restart its
            // wait.
            _viewports.Add(viewport, DateTime.Now);
        }

        public void Clear()
        {
            _viewports.Clear();
        }

        public void RemoveViewport(short viewport)
        {
            if (_viewports.ContainsKey(viewport))
            {
                _viewports.Remove(viewport);
            }
        }

        public void UpdateContent(IEnumerable<short> viewportIdCollection)
        {
            if (!_viewports.Any())
            {
                return;
            }

            var viewports = _viewports.Keys.CreateBufferedIterator();
            foreach (var viewport in viewports)
            {
                if (viewportIdCollection.Contains(viewport))
                {
                    _viewports.Remove(viewport);
                }
            }
        }

        #region Event senders

        private void onWaitingTimeExpired(short viewportId)
        {
            var handler = WaitingTimeExpired;
            if (handler != null)
            {
                handler(this, new DataEventArgs<short>(viewportId));
            }
        }

        #endregion
    }
}
