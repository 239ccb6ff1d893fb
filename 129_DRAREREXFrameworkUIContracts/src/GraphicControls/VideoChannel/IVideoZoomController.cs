namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using System;

    /// <summary>
    /// Such controller allows to control video camera zoom
    /// </summary>
    public interface IVideoZoomController : IDisposable
    {
        /// <summary>
        /// Sets the camera adapter.
        /// </summary>
        /// <param name="cameraAdapter">The camera adapter.</param>
        void SetCameraAdapter(ICameraAdapter cameraAdapter);

        /// <summary>
        /// Determines whether the PointMove command is available.
        /// </summary>
        /// <returns><c>true</c> if the PointMove command is available; otherwise, <c>false</c>.</returns>
        bool IsPointMoveCommandAvailable();

        /// <summary>
        /// Determines whether the AreaZoom command is available.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the AreaZoom command is available; otherwise, <c>false</c>.
        /// </returns>
        bool IsAreaZoomCommandAvailable();

      /// <summary>
      /// Determines whether digital zoom is available.
      /// </summary>
      /// <returns>
      /// <c>true</c> if the digital zoom is available; otherwise, <c>false</c>.
      /// </returns>
      bool IsDigitalZoomAvailable();
    }
}
