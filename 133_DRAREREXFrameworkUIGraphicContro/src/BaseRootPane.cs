using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.FocusManagement;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.FocusManager;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls
{
    /// <summary>
    /// Root of a widget tree hosted in a Windows Forms control; it resolves mouse targets, tracks
    /// open dialogs and raises layer draw events.
    /// </summary>
    public class BaseRootPane : Widget.Widget, IBaseRootPane
    {
        private IDialog _modalDialog;
        private IToolTipProcessor _toolTipProcessor;

        private readonly ConcurrentDictionary<IDialog, bool> _dialogs = new ConcurrentDictionary<IDialog, bool>();

        public Control PeerContainer { get; private set; }
        public IFocusManager FocusManager { get; private set; }

        #region IMouseSupport

        public IToolTipProcessor ToolTipProcessor
        {
            get { return _toolTipProcessor; }
        }

        public void SetToolTipProcessor(IToolTipProcessor toolTipProcessor)
        {
            _toolTipProcessor = toolTipProcessor;
        }

        #endregion

        protected BaseRootPane(Control peerContainer, IToolTipProcessor toolTipProcessor, IGraphicControlRenderer renderer,
            IGraphicControlLayerFactory layerFactory)
            : base(renderer, layerFactory)
        {
            SetPeerContainer(peerContainer);
            _toolTipProcessor = Guard.ArgumentNotNull(toolTipProcessor, "toolTipProcessor");
        }

        /// <summary>
        /// Without a peer container, GetRootPane returns null until SetPeerContainer is called.
        /// </summary>
        protected BaseRootPane(IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(renderer, layerFactory)
        {
            _toolTipProcessor = EmptyTooltipProcessor.Instance;
        }

        /// <summary>
        /// Each call replaces the focus manager with a new one bound to this pane.
        /// </summary>
        public void SetPeerContainer(Control peerContainer)
        {
            PeerContainer = Guard.ArgumentNotNull(peerContainer, "peerContainer");
            FocusManager = new GraphicControlFocusManager(this);
            FocusTraversalPolicy = FocusManager.DefaultFocusTraversalPolicy;
            IsFocusable = true;

            SetRootPaneForControls(PeerContainer != null ? this : null);
        }

        #region Overriden method

        public override IBaseRootPane GetRootPane()
        {
            // Sometimes RootPane is a child of some parent root pane - so the parent will always override RootPane
            IBaseRootPane rootPane = base.GetRootPane();

            // Don't use "rootPane = base.GetRootPane() ?? this;" because reference kept by peer container
            // will point to RootPane itself preventing e.g. animator to be garbage collected and eventually
            // causing serious memory and resource leak
            if (rootPane == null)
            {
                if (PeerContainer == null)
                    return null;

                rootPane = this;
            }

            return rootPane;
        }

        #endregion

        #region IGraphicControl implementation

        public IMouseSupport GetTargetControl(Point point)
        {
            var targetControl = this.GetChildAtPoint(point);
            // CurrentCapture is read before any hit testing so that a captured control can
            // override the hit result below.
            IMouseSupport captureControl = FocusManager.CurrentCapture;

            // If modal dialog is open all other controls are hidden
            if (_modalDialog != null && !_modalDialog.ContainsPoint(point))
                targetControl = null;

            // If the target control is not found (this includes mouse over container used for alignment) set Target to self
            if (targetControl == null && ContainsPoint(point))
                targetControl = this;

            // Target control can't be under the mouse when Capture is set
            // This is required for positioning widgets that are moved by mouse dragging
            if (captureControl != null && captureControl != targetControl)
                targetControl = captureControl;

            // Target control is always IMouseControl if it is not root pane
            return targetControl;
        }

        public IEnumerable<IMouseSupport> GetTargetControls(Point point, Func<IGraphicControl, bool> predicate = null)
        {
            // If modal dialog is open all other controls are hidden
            if (_modalDialog != null && !_modalDialog.ContainsPoint(point))
                return Enumerable.Empty<IGraphicControl>();

            // Materialised once so that Any and Concat do not re-run the hit test. A control on the
            // top layer (or above) is drawn over all the lower layers wherever it sits in the tree,
            // so it comes first; the order is otherwise kept.
            var targetControls = this.GetChildrenAtPoint(point, predicate)
                .OrderBy(c => (c as IGraphicControl)?.Layer?.LayerType >= GraphicLayerType.TopLayer ? 0 : 1).ToArray();

            // If the target control is not found (this includes mouse over container used for alignment) set Target to self
            if (!targetControls.Any() && ContainsPoint(point))
                targetControls = targetControls.Concat(new[] {this}).ToArray();

            // Target control is always IMouseControl if it is not root pane
            return targetControls;
        }

        #endregion

        #region IBaseRootPane methods

        /// <summary>
        /// The loop repeats until the set is empty, because each Close is expected to raise Closed
        /// and remove the dialog.
        /// </summary>
        public void CloseDialogs()
        {
            while (_dialogs.Any())
                _dialogs.Keys.ForEach(d => d.Close());
        }

        public void CloseDialog(IDialog dialog)
        {
            if (dialog == null)
                return;

            // Only dialogs registered through ShowDialog are torn down, so a repeated close or one
            // arriving from the Closed event does nothing.
            if (!_dialogs.TryRemove(dialog, out bool _))
                    return;
            
            // Unsubscribing first keeps the later Closed event from re-entering this method.
            dialog.Closed -= dialog_Closed;

            dialog.IsVisible = false;
            Controls.Remove(dialog);

            if (dialog == _modalDialog)
                _modalDialog = null;
        }

        /// <summary>
        /// The modal dialog is registered before it becomes modal; showing a dialog that is already
        /// open still moves it to the front and makes it modal.
        /// </summary>
        public void ShowModalDialog(IDialog dialog)
        {
            ShowDialog(dialog);
            Controls.BringToFront(dialog);	// add last because of animation oscilating
            _modalDialog = dialog;
        }

        public void ShowDialog(IDialog dialog)
        {
            // A dialog that is already open is not added or subscribed again.
            if (_dialogs.TryAdd(dialog, true))
                showDialog(dialog);
        }

        private void showDialog(IDialog dialog)
        {
            Guard.ArgumentNotNull(dialog, "dialog");

            // An active mouse capture is released so that drag handling does not keep redirecting
            // input away from the new dialog.
            if (FocusManager.CurrentCapture != null)
            {
                FocusManager.ReleaseCapture();
            }

            dialog.Closed += dialog_Closed;
            // The dialog layer is assigned before the dialog is added to Controls.
            dialog.Layer = LayerFactory.GetDialogLayer();
            Controls.Add(dialog);
            dialog.RequestFocus();
            dialog.IsVisible = true;
        }

        #endregion

        #region IMouseSupport

        public Point MousePosition { get; set; }

        public bool ContainsMouse(IGraphicControl control)
        {
            // Returns false until the peer control has a window handle, since screen-to-client
            // conversion needs it.
            if (PeerContainer.IsHandleCreated)
            {
                var mousePosition = PeerContainer.PointToClient(Control.MousePosition);
                // The mouse point is converted from root-pane coordinates into the parent's space,
                // because ContainsPoint works in parent coordinates.
                return control.Parent != null && control.ContainsPoint(control.Parent.RootPointToClient(mousePosition));
            }
            return false;
        }

        public virtual void InvalidateCursor()
        {
            //Control's cursor can be accessed only from the UI thread
            //This method must be overriden to post update message into ui thread message queue
        }

        public virtual void UpdateCursor(IMouseSupport topControl)
        {
            //This method is the same as MouseMove - and should have the same assurances
            //Always call this method from the UI thread
        }

        #endregion

        #region IMouseEvents

        public event DataEventHandler<GraphicLayerType> LayerBeforeDraw;
        public event DataEventHandler<GraphicLayerType> LayerAfterDraw;

        public void NotifyLayerBeforeDraw(GraphicLayerType layerType)
        {
            LayerBeforeDraw.Call(this, layerType);
        }

        public void NotifyLayerAfterDraw(GraphicLayerType layerType)
        {
            LayerAfterDraw.Call(this, layerType);
        }

        #endregion

        private void dialog_Closed(object sender, EventArgs e)
        {
            if (sender is IDialog dialog)
                CloseDialog(dialog);
        }

        /// <summary>
        /// Supplies the UI Automation provider for this pane.
        /// </summary>
        protected override FragmentProvider UIAProviderFabric()
        {
            return new BaseRootPane_UIAProvider(this);
        }
    }
}
