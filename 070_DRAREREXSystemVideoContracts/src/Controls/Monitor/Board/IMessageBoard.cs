using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  /// <summary>
  /// Alarm message panel showing one event with its camera view, description and optional operator
  /// comment.
  /// </summary>
  public interface IMessageBoard : IBaseBoard
  {
    event EventHandler ButtonClicked;
    /// <summary>
    /// The Is flags are read-only here and reflect the params given to SetBoardParams.
    /// </summary>
    bool IsShowLastEvent { get; }
    bool IsShowEvents { get; }
    bool IsActiveCameraMode { get; }
    bool IsAlertCameraMode { get; }
    bool IsCommentRequired { get; }
    bool IsRelatedToLinkedCameraMode { get; }
    string Comment { get; }
    ISystemEvent Event { get; set; }
    /// <summary>
    /// Held separately from Event so the displayed time can be set on its own.
    /// </summary>
    DateTime EventTime { get; set; }
    IMessageBoardParams BoardParams { get; }
    void SetBoardParams(IMessageBoardParams boardParams);

    /// <summary>
    /// Sets video images to display on board
    /// </summary>
    /// <param name="cameraAdapter">Value defining current displayed camera</param>
    /// <param name="useFirstAlternativeView">Should the view be changed to the first alternative</param>
    /// <param name="alert">alert to select camera from</param>
    void SetCameraParams(ICameraAdapter cameraAdapter, bool useFirstAlternativeView = true, IAlert alert = null);

    /// <summary>
    /// Sets event description label
    /// </summary>
    /// <param name="eventDescription"></param>
    void SetEventDescription(string eventDescription);

    /// <summary>
    /// Switches Camera to couple camera with rect zoom for alerts
    /// </summary>
    /// <param name="rect">Rectangle to zoom</param>
    /// <param name="videoStitching">Video stithiching from alarm view to draw rectangle on image. Null means no stitching</param>
    /// <param name="cameraAdapter">Camera to zoom</param>
    /// <param name="alert">Alert (required for EconomyModuleState logic)</param>
    void SetZoomRect(ICameraAdapter cameraAdapter, RectangleF rect, IVideoStitching videoStitching, IAlert alert = null);

    /// <summary>
    /// Clears message board
    /// </summary>
    void Reset();
  }
}
