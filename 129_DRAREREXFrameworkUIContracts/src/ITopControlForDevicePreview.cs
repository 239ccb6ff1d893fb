/*
 * The top control of a device preview: a widget that is laid out, themed, traversable, mouse-aware
 * and reachable through UI automation, holding a video frame drawing area. BeforeMouseEvent hands
 * handlers a chained mouse event whose arguments carry a cancel flag.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts
{
    public interface ITopControlForDevicePreview : IWidget, IGraphicControl, ILayoutableControl, ILayoutItem, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport, IMouseSupport, IMouseEvents, IDisposable, IThemeable, ITraversable, ILayoutableContainer
    {
        IVideoFrameDrawingArea DrawingArea { get; set; }

        event EventHandler<CancelDataEventArgs<ChainedMouseEventArgs>> BeforeMouseEvent;
    }
}
