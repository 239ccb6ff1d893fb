/*
 * Tracks which graphic control in a root pane owns keyboard focus and which one holds mouse
 * capture, and ties both to the hosting WinForms container. A focus request is stored as the most
 * recent owner and applied at once only when the container has WinForms focus or can be selected.
 * When the container later gets focus, the stored control becomes the owner. If nothing is stored,
 * the root pane policy's default control is used instead. Capture is kept in a static field, so
 * one capturing control is shared by every manager instance.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.FocusManagement;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;


namespace DRAREREX.Framework.UI.FocusManagement
{
    public class GraphicControlFocusManager : IFocusManager
    {
        readonly IBaseRootPane _rootPane;
        IGraphicControl _focusOwner;
        /// <summary>
        /// Kept even when a request cannot be applied yet, so the container's GotFocus handler can
        /// restore it later.
        /// </summary>
        IGraphicControl _mostRecentFocusOwner;
        IWidget _currentFocusCycleRoot;
        IFocusTraversalPolicy _defaultFocusTraversalPolicy;

        private static IMouseSupport _currentCapture;
        
        public GraphicControlFocusManager(IBaseRootPane root)
        {
            _rootPane = Guard.ArgumentNotNull(root, "root");
            _defaultFocusTraversalPolicy = new ChainFocusTraversalPolicy();
            _rootPane.PeerContainer.GotFocus += grapicPane_GotFocus;
            _rootPane.PeerContainer.LostFocus += grapicPane_LostFocus;
        }

        public IGraphicControl FocusOwner
        {
            get
            {
                return _focusOwner;
            }
            private set
            {
                // Assigning the current owner again does nothing, so controls never get repeated
                // lost or got notifications.
                if (!ReferenceEquals(_focusOwner, value))
                {
                    IGraphicControl prevFocusOwner = _focusOwner;
                    _focusOwner = value;
                    if (prevFocusOwner != null)
                    {
                        // The old owner is notified before the new one, so at most one control
                        // believes it has focus at a time.
                        prevFocusOwner.ProcessLostFocus();
                    }
                    // A new owner that cannot focus is still recorded but receives no got-focus
                    // notification.
                    if (_focusOwner != null && _focusOwner.CanFocus)
                    {
                        _focusOwner.ProcessGotFocus();
                        var graphicPane = _rootPane.PeerContainer as IGraphicPane;
                        if (graphicPane != null)
                        {
                            graphicPane.ReleaseWinFormsControlFocus();
                        }                                                                                                       
                    }
                }
            }
        }

        public IMouseSupport CurrentCapture
        {
            get
            {
                return _currentCapture;
            }
        }

        public IWidget CurrentFocusCycleRoot
        {
            get
            {
                return _currentFocusCycleRoot;
            }
            set
            {
                _currentFocusCycleRoot = value;
            }
        }

        public IFocusTraversalPolicy DefaultFocusTraversalPolicy
        {
            get
            {
                return _defaultFocusTraversalPolicy;
            }
            set
            {
                _defaultFocusTraversalPolicy = Guard.ArgumentNotNull(value, "value");
            }
        }

        /// <summary>
        /// Returns true only when the owner was actually set. If the container is neither focused
        /// nor selectable, it returns false, but the control stays remembered and is applied on the
        /// next GotFocus.
        /// </summary>
        public bool RequestFocus(IGraphicControl control)
        {          
            Guard.ArgumentNotNull(control, "control");
            if (!control.CanFocus)
            {
                return false;
            }
            _mostRecentFocusOwner = control;
            if (_rootPane.PeerContainer.ContainsFocus)
            {                
                FocusOwner = _mostRecentFocusOwner;
                return true;
            }
            // The container needs a parent form and must be selectable; Select moves WinForms
            // focus to it before the owner changes.
            if (_rootPane.PeerContainer.FindForm() != null && _rootPane.PeerContainer.CanSelect)
            {
                _rootPane.PeerContainer.Select();
                FocusOwner = _mostRecentFocusOwner;
                return true;
            }
            return false;
        }

        

        public void ReleaseFocus(IGraphicControl control)
        {
            // Only the current owner can release focus; calls for any other control are ignored.
            if (ReferenceEquals(FocusOwner, control))
            {
                FocusOwner = null;
            }
        }

        public void SetCapture(IMouseSupport control)
        {
            Guard.ArgumentNotNull(control,"control");

            // Capture is set and then read back, and the control is recorded only if the container
            // really took it.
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
                // The previous capturer is told it lost capture before the shared field is
                // cleared.
                _currentCapture.ProcessLostCapture();
                _currentCapture = null;
            }
        }


        void grapicPane_GotFocus(object sender, System.EventArgs e)
        {
            if (_mostRecentFocusOwner == null)
            {
                // Uses the root pane's own traversal policy, not DefaultFocusTraversalPolicy, with
                // the root pane as the widget to search.
                _mostRecentFocusOwner = _rootPane.FocusTraversalPolicy.GetDefaultControl(_rootPane);
            }

            if (_mostRecentFocusOwner != null)
            {
                FocusOwner = _mostRecentFocusOwner;
            }
        }

        void grapicPane_LostFocus(object sender, System.EventArgs e)
        {

        }        
    }
}
