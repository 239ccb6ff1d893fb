/*
 * Declares the board logic that turns system events into event views, which the summary says
 * monitor and dvr boards share. It holds the event list and the visible views, and it adds, finds
 * and removes views. It also updates their images from image results and raises events when an
 * event is selected or double-clicked.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  /// <summary>
  /// Class containing common event board logic. Shared between monitor and dvr boards.
  /// </summary>
  public interface IEventViewController : IDisposable
  {
    event DataEventHandler<ISystemEvent> EventSelected;
    event DataEventHandler<ISystemEvent> EventDoubleClicked;

    IEnumerable<ISystemEvent> EventList { get; }

    IEnumerable<IGraphicControl> VisibleEventViewList { get; }

    void SetEventList(IEnumerable<ISystemEvent> events);

    void SetViewState(BoardViewState viewState);

    IEventView AddEvent(ISystemEvent newEvent);

    IEventView FindEvent(Predicate<IGraphicControl> match);

    /// <summary>
    /// Returns the removed views as an array, so the caller gets back the views that were taken
    /// off.
    /// </summary>
    IEventView[] RemoveOldestViews(int amount);

    void UpdateImages(IEnumerable<IImageResult> updateData);

    IEnumerable<IEventView> GetViewsByEvents(IEnumerable<ISystemEvent> events);
  }
}
