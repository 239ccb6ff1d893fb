/*
 * Hosts a Windows Forms control inside the graphic control tree. It adds the control to the root
 * pane's peer container and keeps it at this control's root-relative position, size and
 * visibility. The adapter subscribes to LocationChanged, PaddingChanged and ParentChanged on
 * itself and on each ancestor up to, but not including, the root pane. It records that chain in
 * _parents so the chain can be rebuilt or unsubscribed. A parent change rebuilds the chain and
 * moves the native control into the new root's peer container, or removes it when the adapter is
 * detached.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility.CustomUIA;
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls
{
    public class WinFormsControlAdapter<T>: GraphicControl, IWinFormsControlAdapter<T>
        where T : class, IWinFormsControl
    {
        private readonly T _adaptee;
        /// <summary>
        /// The container that currently holds the native control, or null while the adapter is not
        /// under a root pane.
        /// </summary>
        private global::System.Windows.Forms.Control _peerContainer;
        /// <summary>
        /// The controls this adapter is subscribed to, from itself up to the last ancestor below
        /// the root pane.
        /// </summary>
        private readonly IList<IGraphicControl> _parents;

        /// <summary>
        ///  Reference to WindowsForms Control.
        ///  <example>System.Windows.Forms.Button</example>
        /// </summary>
        public T Adaptee { get { return _adaptee; } }

        public WinFormsControlAdapter(IGraphicControlRenderer renderer, T control, IGraphicControlLayerFactory layerFactory):
            this(string.Empty, renderer, control, layerFactory)
        {
        }
        
        public WinFormsControlAdapter(string skinId, IGraphicControlRenderer renderer, T control, IGraphicControlLayerFactory layerFactory):
            base(skinId, renderer,layerFactory)
        {
            _adaptee = control.ArgumentNotNull("control");
            // Both the wrapper and its inner native control must be non-null.
            _adaptee.Control.ArgumentNotNull("Adapter doesn't contains any control");
            _adaptee.Control.Visible = IsVisible;

            _parents = new List<IGraphicControl>();
            subscribeParentChangedRecursively();
        }

        private void winFormsControlAdapter_ParentChanged(object sender, EventArgs e)
        {
            // The chain is rebuilt first, because a change anywhere above can leave old
            // subscriptions on controls that are no longer ancestors.
            subscribeParentChangedRecursively();

            var rootPane = GetRootPane();

            // The native control leaves its old container before joining a new one, so it is never
            // hosted twice.
            if (_peerContainer != null)
            {
                _peerContainer.Controls.Remove(_adaptee.Control);
                _peerContainer = null;
            }

            if (rootPane != null)
            {
                _peerContainer = rootPane.PeerContainer;
                _peerContainer.Controls.Add(_adaptee.Control);
                // The root-relative position differs under a new root, so it is recomputed at
                // once.
                updateLocation();
            }
        }

        private void winFormsControlAdapter_LocationChanged(object sender, EventArgs e)
        {
            updateLocation();
        }

        private void winFormsControlAdapter_PaddingChanged(object sender, EventArgs e)
        {
            updateLocation();
        }

        protected override void OnClientSizeChanged()
        {
            base.OnClientSizeChanged();
            // The native size follows this control's Size whenever the client size changes.
            _adaptee.Control.Size = Size;
        }

        protected override void OnVisibleChanged()
        {
            // The position is updated before visibility is applied, so a control that becomes
            // visible appears at its current spot.
            updateLocation();
            _adaptee.Control.Visible = IsVisible;
            base.OnVisibleChanged();
        }

        public override void Dispose()
        {
            // Every recorded control is unsubscribed, so ancestors do not keep calling into a
            // disposed adapter.
            foreach (var control in _parents)
            {
                control.LocationChanged -= winFormsControlAdapter_LocationChanged;
                control.PaddingChanged -= winFormsControlAdapter_PaddingChanged;
                control.ParentChanged -= winFormsControlAdapter_ParentChanged;
            }
            _parents.Clear();

            // The adapter disposes the native control it wraps.
            _adaptee.Control.Dispose();

            base.Dispose();
        }

        private void subscribeParentChangedRecursively()
        {
            // Old handlers are removed before new subscriptions are made, so no control ends up
            // with duplicate handlers.
            foreach (var control in _parents)
            {
                control.LocationChanged -= winFormsControlAdapter_LocationChanged;
                control.PaddingChanged -= winFormsControlAdapter_PaddingChanged;
                control.ParentChanged -= winFormsControlAdapter_ParentChanged;
            }
            _parents.Clear();

            IGraphicControl currentControl = this;

            // The walk stops at the root pane or at a null parent. For an adapter inside a panel
            // inside a root pane, the chain is the adapter and then the panel.
            while (currentControl != null && !(currentControl is IRootPane))
            {
                currentControl.LocationChanged += winFormsControlAdapter_LocationChanged;
                currentControl.PaddingChanged += winFormsControlAdapter_PaddingChanged;
                currentControl.ParentChanged += winFormsControlAdapter_ParentChanged;
                _parents.Add(currentControl);

                currentControl = currentControl.Parent;
            }
        }

        private void updateLocation()
        {
            // Client origin (0,0) in root coordinates, which match the peer container's client
            // coordinates used by the native control.
            _adaptee.Control.Location = this.ClientPointToRoot(global::System.Drawing.Point.Empty);
        }

        protected override FragmentProvider UIAProviderFabric()
        {
            return new WinFormsControlAdapter_UIAProvider<T>(this);
        }

        public override List<IUIAProviderSupport> UIAChildControls
        {
            get
            {
                // The native control is the only UI Automation child when it supports that
                // interface. Otherwise the result is null, not an empty list.
                var UIASupports = Adaptee.Control as IUIAProviderSupport;
                if (UIASupports != null)
                    return new List<IUIAProviderSupport>{UIASupports};
                return null;
            }
        }

        
    }
}
