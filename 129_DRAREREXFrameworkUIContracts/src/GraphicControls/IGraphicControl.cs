/*
 * Contract for a drawable control in the widget tree. It combines layout, the IUIA support
 * interfaces, mouse, theming and traversal contracts with IDisposable. Input reaches a control
 * through its Process methods, and the control exposes matching events such as KeyDown, GotFocus
 * and DragDrop for subscribers. Drawing goes through PrepareScene, Draw and FastDraw against an
 * IGraphics and an ILayerSelector, and the layer the control belongs to is held in Layer. Because
 * the contract is IDisposable, a holder releases a control through Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    public interface IGraphicControl : ILayoutableControl, ILayoutItem, IUIAProviderSupport, IUIAObjectGuidSupport,
        IUIAHelpTextSupport, IMouseSupport, IMouseEvents, IDisposable, IThemeable, ITraversable
    {
        event EventHandler EnabledChanged;

        event EventHandler VisibleChanged;

        Guid Identity { get; }

        bool IsAnimationActive { get; set; }

        bool ClippingState { get; set; }

        bool CanDraw { get; }

        IGraphicControlLayer Layer { get; set; }

        IEnumerable<IGraphicControlLayer> PossibleLayers { get; set; }

        event EventHandler SkinApplied;

        bool IsEnabled { get; set; }

        bool IsVisible { get; set; }

        void SetNotVisiblePermanently();

        bool IsFocusable { get; set; }

        bool IsDisplayable { get; }

        bool ContainsFocus { get; }

        bool CanFocus { get; }

        bool IsFocusOwner { get; }

        bool AllowDrop { get; set; }

        /// <summary>
        /// The new modifier re-declares Parent with type IWidget, hiding an inherited member of
        /// that name. A reference typed as IGraphicControl resolves Parent to this IWidget-typed
        /// one.
        /// </summary>
        new IWidget Parent { get; }

        object Tag { get; set; }

        bool Capture { get; set; }

        bool AutoSize { get; set; }

        string BackgroundImage { get; set; }
        /// <summary>
        /// Sits beside the string BackgroundImage as a second way to give the control a background,
        /// made of positioned pieces.
        /// </summary>
        ICompositeBackgroundImage CompositeBackgroundImage { get; set; }

        Color BackgroundColor { get; set; }

        byte BackgroundAlpha { get; set; }

        ImageLayoutType BackgroundImageLayout { get; set; }

        event EventHandler<ChainedMouseEventArgs> MouseDoubleClick;

        event EventHandler<KeyEventArgs> KeyDown;

        event EventHandler<KeyPressEventArgs> KeyPressed;

        event EventHandler<KeyEventArgs> KeyUp;

        event EventHandler<ImeSetCompositionEventArgs> ImeSetComposition;

        event EventHandler ImeFinishCompositingText;

        event EventHandler LostFocus;

        event EventHandler GotFocus;

        event EventHandler ContainsFocusChanged;

        event EventHandler LostCapture;

        event EventHandler<DragEventArgs> DragEnter;

        event EventHandler<DragEventArgs> DragOver;

        event EventHandler<DragEventArgs> DragLeave;

        event EventHandler<DragEventArgs> DragDrop;

        event EventHandler DragDropCanceled;

        event DataEventHandler<IGraphicControl> DragDropCompleted;

        event EventHandler<QueryDropAcceptanceEventArgs> QueryDropAcceptance;

        event DataEventHandler<IWidget> ParentChanged;

        event EventHandler LayoutValidated;

        event EventHandler PrepareSceneExecuted;

        event EventHandler Drawn;

        void Invalidate();

        /// <summary>
        /// The three key methods return bool, unlike the IME, focus and drag Process methods below,
        /// which return nothing.
        /// </summary>
        bool ProcessKeyPressed(KeyPressEventArgs e);

        bool ProcessKeyDown(KeyEventArgs e);

        bool ProcessKeyUp(KeyEventArgs e);

        void ProcessImeSetComposition(ImeSetCompositionEventArgs e);

        void ProcessImeFinishCompositingText();

        void ProcessLostFocus();

        void ProcessGotFocus();

        void ProcessDragEnter(DragEventArgs e);

        void ProcessDragOver(DragEventArgs e);

        void ProcessDragLeave(DragEventArgs e);

        void ProcessDragDrop(DragEventArgs e);

        void ProcessDragDropCanceled();

        void ProcessDragDropCompleted(IGraphicControl dragDestination);

        void Draw(IGraphics graphics, ILayerSelector selector);

        void PrepareScene();

        bool RequestFocus();

        void ReleaseFocus();

        bool ContainsPoint(Point point);

        /// <summary>
        /// Converts points between this control's client coordinates and those of the widget passed
        /// as ansector; the two methods run in opposite directions.
        /// </summary>
        Point ClientPointToAnsector(Point clientPoint, IWidget ansector);

        Point AnsectorPointToClient(Point ansectorPoint, IWidget ansector);

        Point ClientPointToScreen(Point clientPoint);

        IBaseRootPane GetRootPane();

        /// <summary>
        /// DoDragDrop takes the data object for a drag, IsDragDrop reports a drag state, and
        /// CheckDropAcceptance hands a QueryDropAcceptanceEventArgs to the control.
        /// </summary>
        void DoDragDrop(object data);

        bool IsDragDrop { get; }

        void CheckDropAcceptance(QueryDropAcceptanceEventArgs eventArgs);

        void ApplySkin();

	    int ZOrder { get; set; }

        bool CanKeepFocus { get; set; }

	    void ResetAnimationActive();

        /// <summary>
        /// FastDraw takes the same graphics and layer selector as Draw, plus a DrawData argument.
        /// </summary>
        void FastDraw(IGraphics graphics, ILayerSelector selector, DrawData data);
	}
}
