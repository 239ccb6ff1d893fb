/*
 * Shows a list of desktop layouts, sorted by host name, in a roll-up panel, with the chosen layout
 * displayed in a single-layout control beneath it. The layout stacks three children: the roll-up
 * panel pinned to the top, a 3-pixel separator pinned to the bottom, and the selected-layout
 * control stretched between them. SetVideoWallDesktop stores the wall and then rebuilds the
 * buttons through SetAvailableDesktopLayouts. Clicking a button goes through selectButton, which
 * moves the selection flag, pushes the layout and wall into the detail control and recomputes the
 * panel's minimum height.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.GraphicControls.RollupPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.DesktopLayout
{
    public class AvailableDesktopLayoutsPanel : Widget.Widget, IAvailableDesktopLayoutsPanel
    {
        public const string ROLL_UP_PANEL_SKIN_ID = "{7442AAAB-9B32-4B6E-B9B9-C7DAB4632276}";
        private readonly IGraphicControlsFactory _controlsFactory;
        private readonly SpringLayout _springLayout;
        private IVideoWallVirtualDesktop _videoWallVirtualDesktop;
        private List<IDesktopLayout> _desktopLayouts;
        private readonly ISingleDesktopLayoutControl _selectedControl;
        private readonly IRollupPanel _rollupPanel;
        private IDesktopLayoutButton _selectedButton;

        /// <summary>
        /// Takes the minimum size from the spring constraints set in the constructor rather than
        /// from a fixed value.
        /// </summary>
        protected override Size DefaultMinimumSize => _springLayout.GetMinimumLayoutSize(this);

        public AvailableDesktopLayoutsPanel(IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory)
            : base(renderer, controlsFactory.LayerFactory)
        {
            _controlsFactory = controlsFactory.ArgumentNotNull(nameof(controlsFactory));

            _springLayout = new SpringLayout();
            Layout = _springLayout;

            _rollupPanel = _controlsFactory.CreateRollupPanel(string.Empty, "{AAB59C25-227A-49A9-B7E9-EEF99AC8D1E5}");
            // Whenever the roll-up panel resizes, the panel's minimum height is recomputed so the
            // detail control keeps its room.
            _rollupPanel.SizeChanged += (s, e) => updateMinimumSize();
            _rollupPanel.DropDownClick += rollupPanel_DropDownClick;
            Controls.Add(_rollupPanel);
            _springLayout.SetConstraint(Edge.Right, _rollupPanel, 0, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Left, _rollupPanel, 0, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Top, _rollupPanel, 0, Edge.Top, this);

            var separator = controlsFactory.CreateImageBox("{25E23DE8-55EE-43C3-B52F-C7D1F8CF98D8}");
            separator.Size = new Size(0, 3);
            Controls.Add(separator);
            _springLayout.SetConstraint(Edge.Bottom, separator, 0, Edge.Bottom, this);
            _springLayout.SetConstraint(Edge.Right, separator, 0, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Left, separator, 0, Edge.Left, this);

            _selectedControl = _controlsFactory.CreateSingleDesktopLayoutControl();
            Controls.Add(_selectedControl);
            _springLayout.SetConstraint(Edge.Right, _selectedControl, 0, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Left, _selectedControl, 0, Edge.Left, this);
            // The top of the detail control is tied to the roll-up panel's bottom and its bottom
            // to the separator's top, so it fills whatever height lies between them.
            _springLayout.SetConstraint(Edge.Top, _selectedControl, 0, Edge.Bottom, _rollupPanel);
            _springLayout.SetConstraint(Edge.Bottom, _selectedControl, 0, Edge.Top, separator);
        }

        public void SetVideoWallDesktop(IVideoWallVirtualDesktop videoWallVirtualDesktop,
            ICollection<IDesktopLayout> desktopLayouts)
        {
            _videoWallVirtualDesktop = videoWallVirtualDesktop;
            SetAvailableDesktopLayouts(desktopLayouts);
        }

        /// <summary>
        /// Replaces every button with new ones. If a layout was selected before, the button holding
        /// the same layout object stays selected; otherwise the first button is selected. With an
        /// empty collection, First throws InvalidOperationException.
        /// </summary>
        public void SetAvailableDesktopLayouts(ICollection<IDesktopLayout> desktopLayouts)
        {
            _desktopLayouts = desktopLayouts.OrderBy(d => d.HostName).ToList();

            _rollupPanel.RemoveAll();
            var buttons = _desktopLayouts.Select(desktopLayout =>
            {
                var button = createDesktopLayoutButton(desktopLayout);
                button.Click += button_Click;
                // New buttons join the panel's own layer so they render with it.
                button.Layer = Layer;

                return button;
            }).ToList();
            _rollupPanel.AddRange(buttons.ToList<ISelectableItem>());

            // Old button objects are discarded, so the match is made by layout reference, not by
            // button.
            var selectedButton = _selectedButton != null
                ? buttons.FirstOrDefault(b => b.DesktopLayout == _selectedButton.DesktopLayout)
                : null;
            selectButton(selectedButton ?? buttons.First());
        }

        private void updateMinimumSize()
        {
            // The minimum width comes from the detail control alone, and the height adds the
            // roll-up panel. For example, a detail minimum of 200x120 and a roll-up height of 30
            // give a minimum of 200x150. The current width is kept and the height is snapped to
            // that minimum.
            MinimumSize = new Size(_selectedControl.MinimumSize.Width, _selectedControl.MinimumSize.Height + _rollupPanel.Height);
            Size = new Size(Width, MinimumSize.Height);
        }

        private void rollupPanel_DropDownClick(object sender, HandledButtonToggleEventArgs e)
        {
            // Marking the event handled stops default toggle processing; the panel itself opens
            // the list into the parent or closes it.
            e.Handled = true;

            if (e.IsToggleOn)
            {
                _rollupPanel.Expand(Parent);
            }
            else
            {
                _rollupPanel.Collapse();
            }
        }

        private void button_Click(object sender, global::System.EventArgs e)
        {
            // Ignores clicks from senders that are not layout buttons.
            if ((sender as IDesktopLayoutButton) == null)
            {
                return;
            }

            selectButton(sender as IDesktopLayoutButton);
        }

        /// <summary>
        /// The old button is cleared before the new one is set, so clicking the already selected
        /// button leaves it selected. The detail control and minimum size are refreshed only when
        /// the selection really changes. Because a rebuild always creates new buttons, a rebuild
        /// always counts as a change.
        /// </summary>
        private void selectButton(IDesktopLayoutButton button)
        {
            var oldButton = _selectedButton;
            if (oldButton != null)
            {
                oldButton.IsSelected = false;
            }

            button.IsSelected = true;
            if (oldButton != button)
            {
                _selectedButton = button;
                _selectedControl.SetDesktopLayout(_selectedButton.DesktopLayout, _videoWallVirtualDesktop);

                updateMinimumSize();
            }

            InvalidateLayout();
        }

        private IDesktopLayoutButton createDesktopLayoutButton(IDesktopLayout desktopLayout)
        {
            // Each button shows the host name as its text and in a formatted tooltip title, and
            // carries its layout for later selection.
            var button = _controlsFactory.CreateDesktopLayoutButton("{7D6A514F-C497-4718-A4D5-647303BAF5D2}");
            button.Text = desktopLayout.HostName;
            button.ToolTipInfo.Title = StringResources.DesktopLayoutConfiguration_ToolTipTitleFormat(desktopLayout.HostName);
            button.SetDesktopLayout(desktopLayout);
            
            return button;
        }
    }
}
