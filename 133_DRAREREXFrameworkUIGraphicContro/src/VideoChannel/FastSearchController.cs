using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    /// <summary>
    /// A channel's fast search: while it is active the video frame carries a search mask (empty until
    /// areas are marked), and the channel's fast-search toggle shows the state.
    /// </summary>
    internal class FastSearchController : IFastSearchController
    {
        private readonly IVideoChannel _channel;

        public FastSearchController(IVideoChannel channel)
        {
            _channel = channel;
        }

        public event EventHandler Started;

        public event EventHandler Stopped;

        public bool IsActivated { get; private set; }

        public void Start()
        {
            if (IsActivated)
            {
                return;
            }
            IsActivated = true;
            _channel.View.VideoFrame.SearchMask = FastSearchMask.Empty;
            UpdateAppearance();
            Started.Call(this);
        }

        public void Stop()
        {
            if (!IsActivated)
            {
                return;
            }
            IsActivated = false;
            _channel.View.VideoFrame.SearchMask = null;
            UpdateAppearance();
            Stopped.Call(this);
        }

        public void UpdateAppearance()
        {
            _channel.View.Elements.View.FastSearchButton.IsToggleOn = IsActivated;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
