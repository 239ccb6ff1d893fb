/*
 * Declares a movable link control that exposes its LinkInfo and a button array, raises click and
 * delete events, attaches to and detaches from a parent widget, and takes frame size updates.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor
{
    public interface ILinksView : IMovableGraphicControl
    {
        event EventHandler DeleteClick;

        void UpdateFrameSize(Size size);
        LinkInfo LinkInfo { get; }
        ISimpleButton[] Buttons { get; }
        event EventHandler LinkClick;
        void Attach(IWidget parent);
        void Detach(IWidget parent);
    }
}
