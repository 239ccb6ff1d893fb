/*
 * Shows a two-column block of selectable tabs, one per view type, and raises ViewSelected when the
 * user picks one. The left column holds Device above AcfaComponent. The right column holds Layout
 * above one cell that UIOptions and Programming share, and SetMonitoringMode shows one of the two.
 * setChecked keeps a single tab checked, and setVisible moves the selection back to Device
 * whenever the checked tab is hidden. Column widths follow the panel width through _tabSpring,
 * which OnSizeChanged updates.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls
{
    public class ObjectTreeTabPanel : Widget.Widget, IObjectTreeTabPanel
    {
        public const string TAB_SKIN_ID = "{B6489CD3-902F-48C5-BFB0-94E9E9EC38DB}";
        private readonly ConstantSpring _tabSpring = new ConstantSpring(0);
        /// <summary>
        /// Decimal so the division keeps the half before Math.Ceiling rounds it; integer division
        /// would turn 201 / 2 into 100 instead of 100.5.
        /// </summary>
        private const decimal _tabCount = 2;
        /// <summary>
        /// Filled once in the constructor with one button for each key of _names.
        /// </summary>
        private Dictionary<ViewType, ICompositeBackgroundButton> _tabs = new Dictionary<ViewType, ICompositeBackgroundButton>();

        /// <summary>
        /// The keys decide which tabs exist. The constructor looks up all five by name, so every
        /// entry here is required.
        /// </summary>
        private Dictionary<ViewType, string> _names = new Dictionary<ViewType, string>()
        {
            { ViewType.Device, StringResources.ObjectTreeTabPanel_Servers },
            { ViewType.AcfaComponent, StringResources.ObjectTreeTabPanel_AcfaComponents },
            { ViewType.Layout, StringResources.DeviceConfigurationDialog_FolderCheckBoxText },
            { ViewType.UIOptions, StringResources.UIOptionsEditor_LayoutsGroupBox },
            { ViewType.Programming, StringResources.SystemToolbar_Programming_Caption }
        };

        /// <summary>
        /// Device starts checked through setChecked, which raises no ViewSelected, so listeners get
        /// no event for the first view.
        /// </summary>
        public ObjectTreeTabPanel(string skinId, 
            IUIControlsFactory controlsFactory,
            IGraphicControlRenderer renderer)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            var layout = new SpringLayout();
            Layout = layout;

            // Each button's Tag holds its ViewType, and tabClick reads it back to learn which view
            // was picked.
            _names.Keys.ForEach(viewType =>
            {
                var tab = controlsFactory.CreateCompositeBackgroundButton(TAB_SKIN_ID);
                tab.Tag = viewType;
                tab.Text = _names[viewType];
                tab.AutoSize = false;
                tab.Click += tabClick;
                _tabs[viewType] = tab;
                Controls.Add(tab);
            });
            setChecked(_tabs[ViewType.Device]);

            layout.SetConstraint(Edge.Left, _tabs[ViewType.Device], 0, Edge.Left, this);
            layout.SetConstraint(Edge.Left, _tabs[ViewType.AcfaComponent], 0, Edge.Left, this);
            layout.SetConstraint(Edge.Left, _tabs[ViewType.Layout], 0, Edge.Right, _tabs[ViewType.Device]);
            layout.SetConstraint(Edge.Left, _tabs[ViewType.UIOptions], 0, Edge.Right, _tabs[ViewType.AcfaComponent]);
            // Programming gets the same constraints as UIOptions, so both fill one cell and only
            // their visibility tells them apart.
            layout.SetConstraint(Edge.Left, _tabs[ViewType.Programming], 0, Edge.Right, _tabs[ViewType.AcfaComponent]);
            layout.SetConstraint(Edge.Right, _tabs[ViewType.Layout], 0, Edge.Right, this);
            layout.SetConstraint(Edge.Right, _tabs[ViewType.UIOptions], 0, Edge.Right, this);
            layout.SetConstraint(Edge.Right, _tabs[ViewType.Programming], 0, Edge.Right, this);

            layout.SetConstraint(Edge.Top, _tabs[ViewType.Device], 0, Edge.Top, this);
            layout.SetConstraint(Edge.Top, _tabs[ViewType.AcfaComponent], 0, Edge.Bottom, _tabs[ViewType.Device]);
            layout.SetConstraint(Edge.Top, _tabs[ViewType.Layout], 0, Edge.Top, this);
            layout.SetConstraint(Edge.Top, _tabs[ViewType.UIOptions], 0, Edge.Bottom, _tabs[ViewType.Layout]);
            layout.SetConstraint(Edge.Top, _tabs[ViewType.Programming], 0, Edge.Bottom, _tabs[ViewType.Layout]);

            // The left column's tabs end _tabSpring from the panel's left edge, so the columns split
            // the width; each right tab ends with the left tab of its row, which keeps its own height.
            layout.SetConstraint(Edge.Right, _tabs[ViewType.Device], _tabSpring, Edge.Left, this);
            layout.SetConstraint(Edge.Right, _tabs[ViewType.AcfaComponent], _tabSpring, Edge.Left, this);
            layout.SetConstraint(Edge.Bottom, _tabs[ViewType.Layout], 0, Edge.Bottom, _tabs[ViewType.Device]);
            layout.SetConstraint(Edge.Bottom, _tabs[ViewType.UIOptions], 0, Edge.Bottom, _tabs[ViewType.AcfaComponent]);
            layout.SetConstraint(Edge.Bottom, _tabs[ViewType.Programming], 0, Edge.Bottom, _tabs[ViewType.AcfaComponent]);
        }

        /// <summary>
        /// Extended mode shows Programming in place of UIOptions, and every other mode shows
        /// UIOptions. VMS mode also hides AcfaComponent.
        /// </summary>
        public void SetMonitoringMode(MonitoringModeType mode)
        {
            bool isExtendedMode = mode == MonitoringModeType.Extended;
            bool isVmsMode = mode == MonitoringModeType.VMS;

            setVisible(_tabs[ViewType.UIOptions], !isExtendedMode);
            setVisible(_tabs[ViewType.Programming], isExtendedMode);
            setVisible(_tabs[ViewType.AcfaComponent], !isVmsMode);
        }

        /// <summary>
        /// Hiding the checked tab clicks Device in its place. Device was unchecked, so the click
        /// goes through, selects a visible view and raises ViewSelected.
        /// </summary>
        private void setVisible(ICompositeBackgroundButton tab, bool visible)
        {
            tab.IsVisible = visible;
            if (tab.IsChecked && !tab.IsVisible)
            {
                tabClick(_tabs[ViewType.Device], EventArgs.Empty);
            }
        }

        public event DataEventHandler<ViewType> ViewSelected;

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            // The left column gets half the width rounded up plus one pixel and the right column
            // the rest. For example, a width of 201 gives 102.
            _tabSpring.SetPreferredValue((int)Math.Ceiling(Width / _tabCount) + 1);
        }

        /// <summary>
        /// A click on the tab that is already checked does nothing. A sender that is not a tab
        /// button, or whose tag is not a ViewType, is ignored too.
        /// </summary>
        private void tabClick(object sender, EventArgs e)
        {
            var tab = sender as ICompositeBackgroundButton;
            if (tab != null && !tab.IsChecked)
            {
                object tag = tab.Tag;
                if (tag is ViewType)
                {
                    var viewType = (ViewType)tag;
                    // The Layout tab needs the layout-management feature permission. Without it
                    // the click is dropped and the previous tab stays checked.
                    if (viewType == ViewType.Layout && !BusinessLayer.Utility.SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.AccessFeatureManageLayouts))
                    {
                        return;
                    }

                    // The tab is checked before the event fires, so handlers already see the new
                    // tab as selected.
                    setChecked(tab);
                    ViewSelected?.Invoke(this, new DataEventArgs<ViewType>(viewType));
                }
            }
        }

        /// <summary>
        /// Sets or clears only the Checked flag with bitwise or and and-not, so the other state
        /// bits of each button stay as they were.
        /// </summary>
        private void setChecked(ICompositeBackgroundButton tab)
        {
            _tabs.Values.ForEach(t =>
            {
                if (t == tab)
                {
                    t.State |= ButtonState.Checked;
                }
                else
                {
                    t.State &= ~ButtonState.Checked;
                }
            });
        }
    }
}
