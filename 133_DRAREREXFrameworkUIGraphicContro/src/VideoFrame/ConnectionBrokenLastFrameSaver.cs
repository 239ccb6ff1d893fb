using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    /// <summary>
    /// Класс сохранения кадра если прервано соединение
    /// </summary>
    internal class ConnectionBrokenLastFrameSaver : IDisposable
    {
        /// <summary>
        /// Owned here: disposed by ResetLastFrame, so callers must not keep or dispose it
        /// themselves.
        /// </summary>
        private Bitmap _rememberedFrame;
        private readonly VideoFrame _videoFrame;
        private bool _showLastFrame;
        private readonly IVideoFrameRenderer _renderer;
        /// <summary>
        /// Guards the remembered bitmap and the renderer's frozen image, which may be touched from
        /// more than one thread.
        /// </summary>
        private readonly object _lock = new object();

        public ConnectionBrokenLastFrameSaver(VideoFrame videoFrame, IVideoFrameRenderer renderer)
        {
            _videoFrame = Guard.ArgumentNotNull(videoFrame, nameof(videoFrame));
            _renderer = Guard.ArgumentNotNull(renderer, nameof(renderer));
        }

        /// <summary>
        ///   Gets a value indicating whether last frame saved and it should be shown.
        /// </summary>
        /// <value>
        ///   <c>true</c> if last frame saved and it should be shown; otherwise, <c>false</c>.
        /// </value>
        public bool CanShowLastFrame
        {
            get
            {
                lock (_lock)
                {
                    return ShowLastFrame && _rememberedFrame != null;
                }
            }
        }

        /// <summary>
        ///   Gets the size of last frame saved.
        /// </summary>
        /// <value>
        ///   The size of last frame saved.
        /// </value>
        public Size LastFrameSize
        {
            get
            {
                lock (_lock)
                {
                    try
                    {
                        // Empty when nothing is remembered.
                        return _rememberedFrame?.Size ?? Size.Empty;
                    }
                    catch (ArgumentException)
                    {
                        // Reading Size from a disposed Bitmap throws ArgumentException; that case
                        // is reported as no frame.
                        return Size.Empty;
                    }
                }
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether last frame should be shown.
        /// </summary>
        /// <value>
        ///   <c>true</c> if last frame should shown; otherwise, <c>false</c>.
        /// </value>
        public bool ShowLastFrame
        {
            // Read without the lock.
            get { return _showLastFrame; }
            set
            {
                if (_showLastFrame != value)
                {
                    _showLastFrame = value;
                    // Hiding clears the frozen image; showing only sets the flag, and
                    // TryToRestoreLastFrame supplies the image.
                    if (!_showLastFrame)
                    {
                        lock (_lock)
                        {
                            _renderer.SetFrozenImage(null);
                        }
                        // Called outside the lock.
                        _videoFrame.UpdateVideoSourceStatus(true);
                    }
                }
            }
        }

        /// <summary>
        ///   Tries showing last saved frame.
        /// </summary>
        public void TryToRestoreLastFrame()
        {
            lock (_lock)
            {
                if (_rememberedFrame != null)
                {
                    // Set before the image is given to the renderer; this path does not clear the
                    // frozen image, since the value only becomes true.
                    ShowLastFrame = true;
                    _renderer.SetFrozenImage(_rememberedFrame);
                    _videoFrame.UpdateVideoSourceStatus(true);
                }
            }
        }

        /// <summary>
        ///   Resets last frame and disposes it if any has been saved.
        /// </summary>
        public void ResetLastFrame()
        {
            lock (_lock)
            {
                if (_rememberedFrame != null)
                {
                    _rememberedFrame.Dispose();
                    _rememberedFrame = null;
                }
            }
        }

        /// <summary>
        ///   Saves last frame if video is being received.
        /// </summary>
        public void RememberLastFrame()
        {
            lock (_lock)
            {
                // Keeps the first frame captured after a drop; a new one is taken only after
                // ResetLastFrame clears it.
                if (_videoFrame.IsContentReceived && _rememberedFrame == null)
                {
                    _rememberedFrame = _videoFrame.GetCurrentImage();
                }
            }
        }

        public void Dispose()
        {
            ResetLastFrame();
        }
    }
}
