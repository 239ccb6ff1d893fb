/*
 * Declares a web page board widget and its editor view. On the widget, the address and script path
 * are write-only. The editor exposes them read-write together with the engine choice. Click and
 * DoubleClick carry a string payload, and back and forward navigation is driven by the caller.
 */
using System.Drawing;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
    public interface IWebBoard : IWidget, IBaseBoard
    {
        /// <summary>
        /// Boolean switches that concern visibility: whether a drop-down is shown, whether content
        /// may be shown, and whether visibility updates are held back.
        /// </summary>
        void AnyDropDownVisible(bool visible);
        void AllowContentVisible(bool allow);
        void SuspendVisibilityUpdate(bool suspend);
        void SetMonitorRect(Rectangle rect);
        string UrlAddress { set; }
        string ScriptPath { set; }

        void NavigateBack();
        void NavigateForward();

        event DataEventHandler<string> Click;
        event DataEventHandler<string> DoubleClick;
    }

    /// <summary>
    /// Editor view of a web board: its address and script path, read-write, and the engine choice.
    /// </summary>
    public interface IWebBoardEditor : IBaseBoardEditor
    {
        string UrlAddress { get; set; }
        WebEngine Engine { get; set; }
        string ScriptPath { get; set; }
    }
}
