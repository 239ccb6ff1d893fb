/*
 * Holds at most one saved zoom at a time: either default digital zoom parameters or a relative
 * area rectangle, and saving one clears the other. Ready reports whether either is present. The
 * getters return the stored value and clear it only when asked.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public class ZoomParametersSaver
    {
        private DigitalZoomParameters _defaultZoomParameters;

        private RectangleF _areaZoomBounds;

        public ZoomParametersSaver()
        {
            _areaZoomBounds = RectangleF.Empty;
        }

        /// <summary>Presence of saved zoom</summary>
        public bool Ready => _defaultZoomParameters != null || !_areaZoomBounds.IsEmpty;

        public void SaveDefaultZoom(DigitalZoomParameters defaultZoomParameters)
        {
            _areaZoomBounds = Rectangle.Empty;
            _defaultZoomParameters = defaultZoomParameters;
        }

        /// <summary>
        /// Returns the stored parameters, possibly null. They are reset only when clear is true, so
        /// a default call leaves them in place.
        /// </summary>
        public DigitalZoomParameters GetDefaultZoomAndClear(bool clear = false)
        {
            DigitalZoomParameters parameters = _defaultZoomParameters;
            if (clear)
            {
                _defaultZoomParameters = null;
            }
            return parameters;
        }

        public void SaveAreaZoom(RectangleF areaZoom)
        {
            _defaultZoomParameters = null;
            _areaZoomBounds = areaZoom;
        }

        public RectangleF GetAreaZoomAndClear(bool clear = false)
        {
            RectangleF rect = _areaZoomBounds;
            if (clear)
            {
                _areaZoomBounds = RectangleF.Empty;
            }
            return rect;
        }
    }
}
