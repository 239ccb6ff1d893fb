/*
 * Declares the contract for a disposable controller of one board. It exposes the board's container
 * and full settings, and takes the camera adapters linked to the board as one list. It reports
 * back through events: a request to remove the board, clicks and double-clicks on objects, and
 * changes to hiding.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController
{
    public interface IBoardController : IDisposable
    {
        /// <summary>
        /// The event carries the board's container as data, so a listener can tell which board is
        /// to be removed.
        /// </summary>
        event DataEventHandler<IBoardContainer> RemoveBoardRequested;
        event DataEventHandler<object> ObjectClicked;
        event DataEventHandler<object> ObjectDoubleClicked;
        event DataEventHandler<bool> HidingChanged;
        /// <summary>
        /// The board asks for the layout that holds it to be opened (119's BoardAppearanceLayoutController listens).
        /// </summary>
        event EventHandler RequestOpenLayout;
        IBoardContainer BoardContainer { get; }
        IFullBoardSettings BoardSettings { get; }

        void SetLinkedCameraAdapters(IList<ICameraAdapter> cameraAdapters);
    }
}
