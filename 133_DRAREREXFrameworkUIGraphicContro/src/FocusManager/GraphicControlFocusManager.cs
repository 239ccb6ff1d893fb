/*
 * Tracks which graphic control in one root pane owns focus and which holds mouse capture, on top
 * of the WinForms PeerContainer that owns native focus and capture. RequestFocus records the
 * wanted control and assigns it at once when the container has or can take native focus; otherwise
 * the container's GotFocus handler assigns it later.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.FocusManagement;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.GraphicControls.FocusManager
{
    public class GraphicControlFocusManager : IFocusManager
    {
        private readonly IBaseRootPane _rootPane;

        private IGraphicControl _focusOwner;
        private IGraphicControl _mostRecentFocusOwner;

        private IFocusTraversalPolicy _defaultFocusTraversalPolicy;
        /// <summary>
        /// Static, so a single capture slot is shared by all focus managers rather than one per
        /// root pane.
        /// </summary>
        private static IMouseSupport _currentCapture;

        public GraphicControlFocusManager(IBaseRootPane root)
        {
            _rootPane = Guard.ArgumentNotNull(root, nameof(root));
            _defaultFocusTraversalPolicy = new ChainFocusTraversalPolicy();
            _rootPane.PeerContainer.GotFocus += graphicPane_GotFocus;
        }

        #region IFocusManager Members

        public IGraphicControl FocusOwner
        {
            get { return _focusOwner; }
            private set
            {
                // The new owner is stored before the old one gets ProcessLostFocus, so a
                // FocusOwner read in that callback sees the new owner; ProcessGotFocus runs only
                // if the new owner can still focus, and then a focused WinForms control in the
                // pane is released.
                if (_focusOwner != value)
                {
                    IGraphicControl o = _focusOwner;
                    _focusOwner = value;
                    o?.ProcessLostFocus();
                    if (_focusOwner?.CanFocus == true)
                    {
                        _focusOwner.ProcessGotFocus();
                        (_rootPane.PeerContainer as IGraphicPane)?.ReleaseWinFormsControlFocus();
                    }
                }
            }
        }

        public IMouseSupport CurrentCapture { get { return _currentCapture; } }

        public IFocusTraversalPolicy DefaultFocusTraversalPolicy
        {
            get { return _defaultFocusTraversalPolicy; }
            set { _defaultFocusTraversalPolicy = Guard.ArgumentNotNull(value, nameof(value)); }
        }

        public bool RequestFocus(IGraphicControl control)
        {
            Guard.ArgumentNotNull(control, nameof(control));

            if (!control.CanFocus)
            {
                return false;
            }

            // Kept even when native focus cannot be taken now, so the container's next GotFocus
            // hands focus to this control.
            _mostRecentFocusOwner = control;

            if (_rootPane.PeerContainer.ContainsFocus)
            {
                FocusOwner = _mostRecentFocusOwner;
                return true;
            }

            if (_rootPane.PeerContainer.FindForm() != null && _rootPane.PeerContainer.CanSelect)
            {
                // Select may already raise GotFocus and assign the same control; the setter's
                // equality check then makes the next assignment a no-op.
                _rootPane.PeerContainer.Select();
                FocusOwner = _mostRecentFocusOwner;
                return true;
            }

            return false;
        }

        public void ReleaseFocus(IGraphicControl control)
        {
            if (FocusOwner == control)
            {
                FocusOwner = null;
            }
        }

        public void SetCapture(IMouseSupport control)
        {
            Guard.ArgumentNotNull(control, nameof(control));

            // The control is recorded only if native capture really took effect.
            _rootPane.PeerContainer.Capture = true;
            if (_rootPane.PeerContainer.Capture)
            {
                _currentCapture = control;
            }
        }

        public void ReleaseCapture()
        {
            _rootPane.PeerContainer.Capture = false;
            if (_currentCapture != null)
            {
                _currentCapture.ProcessLostCapture();
                _currentCapture = null;
            }
        }

        #endregion

        #region Event Handlers

        private void graphicPane_GotFocus(object sender, global::System.EventArgs e)
        {
            // With no earlier request, the root pane's own traversal policy picks the default
            // control; if it finds none, the owner stays unchanged.
            if (_mostRecentFocusOwner == null)
            {
                _mostRecentFocusOwner = _rootPane.FocusTraversalPolicy.GetDefaultControl(_rootPane);
            }
            if (_mostRecentFocusOwner != null)
            {
                FocusOwner = _mostRecentFocusOwner;
            }
        }

        #endregion
    }
}
