/*
 * Wraps a Size for video frames. Size and SourceSize return the same width and height, the latter
 * as a newly built Size.
 */
using System.Drawing;


namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public struct VideoSize
    {
        private Size _size;
	    public int Width => _size.Width;

	    public int Height => _size.Height;

	    public Size Size => _size;

        public Size SourceSize => new Size(Width, Height);

        public VideoSize(Size videoSize) 
		{
            _size = videoSize;
        }
    }
}
