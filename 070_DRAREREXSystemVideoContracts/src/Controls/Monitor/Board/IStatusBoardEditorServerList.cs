/*
 * Contract for a disposable, layoutable graphic control that shows server names, replaced through
 * UpdateServerList, and raises an event with the name of a server to remove.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
    public interface IStatusBoardEditorServerList : IGraphicControl, ILayoutableControl, IDisposable
    {
        event DataEventHandler<string> ServerRemoveRequested;

        void UpdateServerList(IEnumerable<string> serverList);
    }
}
