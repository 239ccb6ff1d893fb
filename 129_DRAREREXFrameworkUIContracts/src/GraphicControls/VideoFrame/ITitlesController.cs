/*
 * Declares a disposable controller that takes write-only search text, connects text event sources,
 * and reads or sets visibility for each text source.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface ITitlesController : IDisposable
    {
	    string SearchText { set; }
        void ConnectTextEventSources();
        bool IsTextSourceVisible(ITextSource textSource);
        void SetTextSourceVisibility(ITextSource textSource, bool visible);
    }
}
