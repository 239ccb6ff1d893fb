/*
 * Base class for dialogs shown inside a root pane at a given point and closed by a click outside
 * them, by Escape, or when the root pane's video monitor view is hidden. Each Show disposes the
 * previous Cleanup set and builds a new one holding the undo steps for everything it hooks up:
 * showing web boards again, hiding the dialog, and removing the global mouse, key and monitor
 * handlers. Close and Dispose dispose that set, so these handlers stay attached only while the
 * dialog is shown. Subclasses supply UpdateControlsVisibility and UpdateConstraint, which Show
 * calls after the dialog joins the root pane and before its size is taken.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    public abstract class BaseContextDialog : BaseDialog, IBaseContextDialog
    {
        protected CompositeDisposable Cleanup = new CompositeDisposable();

        protected BaseContextDialog(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : base(skinId, factory, renderer)
        {
        }

        public override void Close()
        {
            // Runs the undo steps first, so the dialog is hidden and its handlers removed before
            // OnClosed is raised.
            Cleanup.Dispose();
            // Closing without a result, for example by Escape or an outside click, counts as
            // Cancel.
            if (DialogResult == DialogResult.None)
            {
                DialogResult = DialogResult.Cancel;
            }
            OnClosed(EventArgs.Empty);
        }

        public override void Dispose()
        {
            Cleanup.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// The 'owner' pattern doesn't use with context dialog
        /// </summary>
        public override void Show(IMouseSupport owner)
        {
            throw new NotSupportedException();
        }

        public void ShowMiddleCenter(IBaseRootPane rootPane)
        {
            // Centers the dialog on the middle of the root pane's client area.
            Show(rootPane, ContentAlignment.MiddleCenter, getRootCenter(rootPane));
        }

        public void ShowOver(IGraphicControl anchor)
        {
            // A null anchor, or one not yet under a root pane, shows nothing.
            var rootPane = anchor?.GetRootPane();
            if (rootPane == null)
            {
                return;
            }
            // An anchor with empty client size falls back to the pane center; otherwise its client
            // center, e.g. (50, 20) for a 100x40 anchor, is converted to root coordinates.
            var anchorCenterLocation = (anchor.ClientSize.IsEmpty) ? getRootCenter(rootPane) 
                   : anchor.ClientPointToRoot(new Point(anchor.ClientSize.Width / 2, anchor.ClientSize.Height / 2));
            
            Show(rootPane, ContentAlignment.MiddleCenter, anchorCenterLocation);
        }

        public virtual void Show(IBaseRootPane rootPane, ContentAlignment alignment, Point location)
        {
            // Drops the handlers of any earlier showing so they are not attached twice; a new set
            // is needed because a disposed CompositeDisposable disposes anything added to it at
            // once.
            Cleanup.Dispose();
            Cleanup = new CompositeDisposable();

            // Prevent hiding the dialog while WebBoard with SWMG content have mouse capture.
            ShowOrHideWebBoards(false);
            Cleanup.Add(Disposable.Create(() =>
            {
                ShowOrHideWebBoards(true);
                IsVisible = false;
            }));

            // Without a global events service, outside clicks and Escape cannot close the dialog.
            var globalEvents = ServiceLocator.GetInstanceOrDefault<IGlobalEvents>();
            if (globalEvents != null)
            {
                globalEvents.GlobalMouseDown += globalEvents_GlobalMouseDown;
                globalEvents.GlobalKeyPressed += globalEvents_GlobalKeyPressed;
                Cleanup.Add(Disposable.Create(() =>
                {
                    globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
                    globalEvents.GlobalKeyPressed -= globalEvents_GlobalKeyPressed;
                }));
            }

            // Only the first video monitor view among the root pane's direct controls is watched.
            var videoMonitorView = rootPane.Controls.OfType<IVideoMonitorView>().FirstOrDefault();
            if (videoMonitorView != null)
            {
                videoMonitorView.VisibleChanged += videoMonitorView_VisibleChanged;
                Cleanup.Add(Disposable.Create(() => videoMonitorView.VisibleChanged -= videoMonitorView_VisibleChanged));
            }

            // Reset so Close can tell whether a result was set during this showing.
            DialogResult = DialogResult.None;
            // Other dialogs on the pane are closed before this one is shown.
            rootPane.CloseDialogs();
            rootPane.ShowDialog(this);
            NormalizeButtonsSize();
            UpdateControlsVisibility();
            UpdateConstraint();

            // Uses GetPreferredSize, so the subclass constraints must be updated before this line.
            Size = PreferredSize;
            SetLocation(alignment, location);
            // Later size changes queue CorrectLocation asynchronously instead of running it inside
            // the size change.
            SizeChanged += (s, e) => CallHelper.AsyncInvoke(CorrectLocation);
        }

        private void videoMonitorView_VisibleChanged(object sender, EventArgs e)
        {
            if (sender is IVideoMonitorView view && !view.IsVisible)
            {
                Close();
            }
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            UpdateControlsVisibility();
        }

        protected override void OnVisibleChanged()
        {
            UpdateControlsVisibility();
            base.OnVisibleChanged();
        }

        protected override Size GetPreferredSize(Size proposedSize)
        {
            // Layout size plus padding, with the caption bar height added: a 200x100 layout, 10x10
            // padding and a 24-high caption give 210x134.
            Size contentSize = ContentPanelLayout.GetPreferredLayoutSize(ContentPanel) + ContentPanel.Padding.Size;
            Size headerSize = CaptionBar.Size;
            return new Size(contentSize.Width, contentSize.Height + headerSize.Height);
        }

        protected override void InitControls()
        {
            base.InitControls();
            // Gives the apply and cancel buttons 5 pixels of horizontal padding on each side.
            ApplyButton.Padding = CancelButton.Padding = new Padding(5, 0, 5, 0);
        }

        protected abstract void UpdateControlsVisibility();
        protected abstract void UpdateConstraint();

        private static Point getRootCenter(IBaseRootPane rootPane)
        {
            return new Point(rootPane.ClientSize.Width / 2, rootPane.ClientSize.Height / 2);
        }

        private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
        {
            if (canAutoClosing(e))
            {
                Close();
            }
        }

        private void globalEvents_GlobalKeyPressed(object sender, GlobalKeyPressedEventArgs e)
        {
            if (!IsVisible)
            {
                return;
            }
            // Key character 27, the Escape key, closes the dialog.
            if (e.KeyChar == (char)ConsoleKey.Escape)
            {
                Close();
            }
        }

        private bool canAutoClosing(GlobalMouseEventArgs e)
        {
            if (AllowAutoClosing && IsVisible)
            {
                // Clicks inside the dialog bounds never close it. The global location is on the
                // screen, the bounds are in the root pane.
                if (!Bounds.Contains((GetRootPane() as IRootPane).ScreenPointToRoot(e.Location)))
                {
                    // A click on a control inside a PopupMenu does not close the dialog, even
                    // outside its bounds.
                    var popupMenu = e.ControlWithMouse.FindAncestor<PopupMenu>(false);
                    if (popupMenu == null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Auto closing on outside clicks is on by default.
        /// </summary>
        public bool AllowAutoClosing { get; set; } = true;
    }
}
