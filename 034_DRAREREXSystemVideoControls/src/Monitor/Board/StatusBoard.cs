/*
 * Lays out a status board as a vertical stack: a header, an optional title, a scrollable panel and
 * a footer. Rows in the panel get alternating odd/even flags. The stack is built from spring
 * constraints, and those constraints are rebuilt whenever the title's visibility changes, because
 * the panel's top anchor depends on it. Whenever the panel moves or resizes, the board compares
 * the height left after the footer, header and title with the panel's client height. It hides the
 * panel when that space is too small. Header text, state and back-button clicks are passed
 * straight through to the header.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controls.Monitor.Board.StatusView;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Factories;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    public class StatusBoard : ScrollBoard, IStatusBoard
    {
        public StatusBoard(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
            : base(skinId, renderer, controlsFactory)
        {
            // The header starts hidden and zero-sized while _showHeader is false, so ShowHeader
            // must be set to true to give it height.
            _header = new StatusBoardHeader(STATUS_BOARD_HEADER_SKIN, renderer, controlsFactory);
            _header.IsVisible = false;
            _header.Size = new Size(0, 0);
            Controls.Add(_header);

            FooterPanel = controlsFactory.CreateStatusFooterPanel();
            FooterPanel.Size = new Size(0, STATUS_FOOTER_PANEL_HEIGHT);

            Controls.Add(FooterPanel);

            // The title gets its own renderer from the factory but shares the board's layer.
            Title = new TitleStatusViewText(controlsFactory.CreateGraphicControlRenderer(), controlsFactory);
            Title.Layer = Layer;
            Title.VisibleChanged += title_VisibleChanged;
            Controls.Add(Title);

            // Either a move or a client resize of the panel re-checks whether it still fits.
            Panel.LocationChanged += panel_BoundsChanged;
            Panel.ClientSizeChanged += panel_BoundsChanged;

            setConstraints();
        }

        public ITitleStatusViewText Title
        {
            get;
            private set;
        }

        public override void RemoveElement(IGraphicControl element)
        {
            base.RemoveElement(element);
            // Stripes are recomputed after every removal so the remaining rows keep alternating.
            setOdd();
        }

        public override void AddElement(IGraphicControl element)
        {
            base.AddElement(element);
            // Stripes are recomputed after every addition, covering the new row's position.
            setOdd();
        }

        public IEnumerable<IGraphicControl> ScrollableControls
        {
            get
            {
                return Panel.ScrollableControls;
            }
        }

        public bool ShowHeader
        {
            get
            {
                return _showHeader;
            }
            set
            {
                // Acts only on a real change. The height becomes 35 when shown and 0 when hidden.
                // Because the header's top is pinned to the board's top and the title or panel
                // hangs from its bottom, a zero-height header lets them start at the top.
                if (_showHeader != value)
                {
                    _showHeader = value;
                    _header.Size = new Size(_header.Width, _showHeader ? HEADER_HEIGHT : 0);
                    _header.IsVisible = value;
                }
            }
        }

        public string HeaderText
        {
            get { return _header.Text; }
            set { _header.Text = value; }
        }

        public StatusSeverity HeaderState
        {
            get { return _header.CurrentState; }
            set { _header.CurrentState = value; }
        }

        public event EventHandler BackButtonClicked
        {
            // Subscriptions go directly to the header's event, so handlers receive whatever sender
            // the header passes.
            add { _header.BackButtonClicked += value; }
            remove { _header.BackButtonClicked -= value; }
        }

        public IStatusFooterPanel FooterPanel
        {
            get;
            private set;
        }

        private void panel_BoundsChanged(object sender, EventArgs e)
        {
            // Example: a client height of 300, footer 24, visible header 35 and visible title 23
            // leave 218. A panel with client height 250 is then hidden, while one of 200 stays
            // visible.
            int h = ClientSize.Height - FooterPanel.Height;
            if (_header.IsVisible)
            {
                h -= _header.Height;
            }
            if (Title.IsVisible)
            {
                h -= Title.Height;
            }

            Panel.IsVisible = h >= Panel.ClientSize.Height;
        }

        private void setOdd()
        {
            int i = 0;
            // Every scrollable control must implement IBoardSelectableView, otherwise Cast throws
            // when enumeration reaches it. Index 0 gets IsOdd false, index 1 true, and so on.
            foreach (var control in Panel.ScrollableControls.Cast<IBoardSelectableView>())
            {
                control.IsOdd = ((i % 2) != 0);
                i++;
            }
        }


        private void setConstraints()
        {
            // Each rebuild starts with no constraints on these four controls, so anchors from an
            // earlier title state do not remain alongside the new ones.
            SpringLayout.RemoveLayoutControl(Panel);
            SpringLayout.RemoveLayoutControl(_header);
            SpringLayout.RemoveLayoutControl(Title);
            SpringLayout.RemoveLayoutControl(FooterPanel);

            // The header is pinned to the board's top and inset 7 on each side.
            SpringLayout.SetConstraint(Edge.Top, _header, 0, Edge.Top, this);
            SpringLayout.SetConstraint(Edge.Right, _header, -7, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Left, _header, 7, Edge.Left, this);

            SpringLayout.SetConstraint(Edge.Right, FooterPanel, -5, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Left, FooterPanel, 5, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Bottom, FooterPanel, -5, Edge.Bottom, this);

            // The panel's top follows the title's bottom when the title is visible, and the
            // header's bottom otherwise. The title's height is set to 23 only in the visible case.
            if (Title.IsVisible)
            {
                SpringLayout.SetConstraint(Edge.Top, Title, 0, Edge.Bottom, _header);
                SpringLayout.SetConstraint(Edge.Left, Title, 8, Edge.Left, this);
                SpringLayout.SetConstraint(Edge.Right, Title, -17, Edge.Right, this);

                SpringLayout.SetConstraint(Edge.Top, Panel, 0, Edge.Bottom, Title);

                Title.Size = new Size(Title.Width, TEXT_TITLE_HEIGHT);
            }
            else
            {
                SpringLayout.SetConstraint(Edge.Top, Panel, 0, Edge.Bottom, _header);
            }

            // The panel fills the space between that top anchor and the footer, inset 5 on each
            // side.
            SpringLayout.SetConstraint(Edge.Bottom, Panel, 0, Edge.Top, FooterPanel);
            SpringLayout.SetConstraint(Edge.Right, Panel, -5, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Left, Panel, 5, Edge.Left, this);

        }

        private void title_VisibleChanged(object sender, EventArgs e)
        {
            setConstraints();
        }

        private readonly IStatusBoardHeader _header;
        private bool _showHeader;
        public const string STATUS_BOARD_HEADER_SKIN = "{L1KJ234LJH4-LK2N-254D-82D4-AOP34JLADFJER24}";

        private const int HEADER_HEIGHT = 35;
        private const int STATUS_FOOTER_PANEL_HEIGHT = 24;
        private const int TEXT_TITLE_HEIGHT = 23;
    }
}
