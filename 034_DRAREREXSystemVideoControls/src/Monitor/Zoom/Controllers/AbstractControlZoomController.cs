/*
 * Base for zoom UI controls. Derived classes call the protected On methods to raise zoom in, zoom
 * out or expand/collapse requests through CallHelper, and they apply button availability in
 * ZoomButtonAvailability. Dispose does nothing here and may be overridden.
 */
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controls.Monitor.Zoom.Controllers
{
    public abstract class AbstractControlZoomController : IDisposable
    {
        #region Properties

        public event EventHandler ZoomInRequest;

        public event EventHandler ZoomOutRequest;

        public event EventHandler ExpandOrCollapseRequest;

        #endregion Properties

        #region Construction

        protected AbstractControlZoomController()
        {
        }

        public virtual void Dispose()
        {
        }

        #endregion Construction

        #region Public methods

        /// <summary>
        /// Derived controls enable or disable their zoom in and zoom out controls from these two
        /// flags.
        /// </summary>
        public abstract void ZoomButtonAvailability(bool isZoomInAvailable, bool isZoomOutAvailable);
        #endregion Public methods

        #region Protected methods

        protected void OnZoomOutRequest()
        {
            CallHelper.Call(ZoomOutRequest, this);
        }

        protected void OnZoomInRequest()
        {
            CallHelper.Call(ZoomInRequest, this);
        }

        protected void OnExpandOrCollapseRequest()
        {
            CallHelper.Call(ExpandOrCollapseRequest, this);
        }

        #endregion Protected methods
    }
}
