/*
 * Pairs a button with a slide panel in one widget and shows one of them at a time: the button
 * while inactive, the panel while active. The constructor creates both children from the factory,
 * constrains them with a spring layout and adds them before IsActive is set to false, so a new tab
 * starts collapsed to its button. A click on the button is raised again as this tab's ButtonClick
 * event, with the tab as sender. TabId is added to the help text.
 */
using System;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Framework.UI.GraphicControls.TabbedToolbar
{
    public class Tab: Widget.Widget, ITab
    {
        private readonly ISimpleButton _button;
        public ISimpleButton Button
        {
            get {return _button;}
        }
        private readonly ISlidePanel _panel;
        public ISlidePanel Panel
        {
            get { return _panel;}
        }

        private bool _isActive;
        public bool IsActive
        {
            get {return _isActive;}
            set
            {
                // Both children are toggled and the layout is invalidated on every assignment, so
                // setting the same value again still reapplies the state.
                _isActive = value;
                if (_isActive)
                {
                    _button.IsVisible = false;
                    _panel.IsVisible = true;
                }
                else
                {
                    _button.IsVisible = true;
                    _panel.IsVisible = false;
                }
                InvalidateLayout();
            }
        }
        public void SetPanelWidthConstraint(int width)
        {
            // Passes the width on to the slide panel's own width constraint.
            _panel.SetPanelWidthConstraint(width);
        }

        public void SetTabTooltip(string title, string text)
        {
            Button.ToolTipInfo.Title = title;
            Button.ToolTipInfo.Text = text;
        }

        public int TabId  { get; set; }

        public event EventHandler ButtonClick;

        public Tab(string skinId, string panelSkinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, factory.LayerFactory)
        {
            _button = factory.CreateSimpleButton(skinId);
            _button.Click += button_Click;
            _panel = factory.CreateSlidePanel(panelSkinId);
            initTabLayout();
            Controls.Add(_button);
            Controls.Add(_panel);
            // IsActive is assigned last, after _button and _panel exist, because its setter
            // dereferences both.
            IsActive = false;
        }

        private void button_Click(object sender, EventArgs e)
        {
            onButtonClick();
        }
        
        private void onButtonClick()
        {
            Framework.Utility.CallHelper.Call(ButtonClick, this);
        }
        private void initTabLayout()
        {
            SpringLayout layout = new SpringLayout();
            Layout = layout;

            // The button is pinned only at its top-left corner, so it keeps its own size. The
            // panel is pinned on all four edges and fills the tab.
            layout.SetConstraint(Edge.Left, _button, 0,
                                Edge.Left, this);
            layout.SetConstraint(Edge.Top, _button, 0,
                                Edge.Top, this);
            
            layout.SetConstraint(Edge.Left, _panel, 0,
                                Edge.Left, this);
            layout.SetConstraint(Edge.Right, _panel, 0,
                                Edge.Right, this);
            layout.SetConstraint(Edge.Bottom, _panel, 0,
                                Edge.Bottom, this);
            layout.SetConstraint(Edge.Top, _panel, 0,
                                Edge.Top, this);
        }

        public override HelpText HelpText
        {
            get
            {
                // Extends the base help text with the tab's TabId.
                HelpText helpText = base.HelpText;
                helpText.AddValue("TabId", TabId, false);
                return helpText;
            }
        }
    }
}
