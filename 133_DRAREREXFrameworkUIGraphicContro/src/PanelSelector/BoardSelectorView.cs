/*
 * Shows a column of board thumbnails inside a rollup panel and turns user actions on them into
 * board selection or drag-and-drop. InitPanelThumbnails rebuilds the whole view. It re-pins the
 * rollup panel to all four edges, unsubscribes and disposes the old thumbnails, asks
 * PanelThumbnailFactory for one thumbnail per board type, and inserts them in order. A thumbnail's
 * Click raises BoardSelected with its board type, and its MouseDown starts a drag that carries
 * that type. The dictionary of thumbnails by board type is shared by these steps and by the
 * minimum-size calculation, which reruns whenever the rollup panel changes size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PanelSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.RollupPanel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;

namespace DRAREREX.Framework.UI.GraphicControls.PanelSelector
{
    public class BoardSelectorView : Widget.Widget, IBoardSelectorView
    {
        /// <summary>
        /// Holds one entry per board type; a repeated type in the input replaces the earlier entry
        /// here, while both thumbnails stay in the rollup panel.
        /// </summary>
        readonly IDictionary<BoardType, IBoardThumbnail> _boardThumbnails;
        readonly SpringLayout _springLayout;
        readonly PanelThumbnailFactory _panelThumbnailFactory;
        readonly IRollupPanel _rollupPanel;

        public BoardSelectorView(string skinId, IUIControlsFactory controlsFactory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            _panelThumbnailFactory = new PanelThumbnailFactory(Guard.ArgumentNotNull(controlsFactory, "controlsFactory"));

            _rollupPanel = controlsFactory.CreateRollupPanel(string.Empty, "{9FB2DA05-6AC1-4083-9E32-73DD4228ED38}");
            // Keeps MinimumSize in step with the rollup panel whenever the panel resizes.
            _rollupPanel.SizeChanged += (s, e) => updateMinimumSize();
            
            Controls.Add(_rollupPanel);

            _springLayout = new SpringLayout();
            Layout = _springLayout;

            _boardThumbnails = new Dictionary<BoardType, IBoardThumbnail>();

            IsFocusable = false;
        }

        #region IBoardSelectorView Members

        public event DataEventHandler<BoardType> BoardSelected;

        public void InitPanelThumbnails(IEnumerable<BoardType> boards)
        {
            // Constraints are discarded and set again on each call, so repeated initialisation
            // does not stack them.
            setControlConstraints();

            clearThumbnailsList();

            addThumbnails(boards);

            InvalidateLayout();
        }

        #endregion

        // Private.

        void addThumbnails(IEnumerable<BoardType> panels)
        {
            foreach (BoardType panelType in panels)
            {
                // Using the current count as the index appends after the thumbnails already added;
                // a board type for which the factory returns null adds nothing, so the next type
                // takes the same slot.
                insertPanelThumbnail(_boardThumbnails.Count, panelType); 
            }
        }

        void unsubscribeThumbnail(IBoardThumbnail thumbnail)
        {
            // Detaches the handlers attached in insertPanelThumbnail before the thumbnail is
            // disposed.
            thumbnail.MouseDown -= thumbnail_MouseDown;
            thumbnail.Click -= thumbnail_Click;
        }

        void thumbnail_MouseDown(object sender, MouseEventArgs e)
        {
            var thumbnail = sender as IBoardThumbnail;
            if(thumbnail != null)
            {
                // The drag data is the board type, so a drop target receives the type rather than
                // the thumbnail control.
                DoDragDrop(thumbnail.BoardType);
            }
        }

        void thumbnail_Click(object sender, EventArgs e)
        {
            var thumbnail = sender as IBoardThumbnail;
            if (thumbnail != null)
            {
                CallHelper.Call(BoardSelected, this, thumbnail.BoardType);
            }
        }

        void clearThumbnailsList()
        {
            foreach (IBoardThumbnail boardThumbnail in _boardThumbnails.Values)
            {
                unsubscribeThumbnail(boardThumbnail);
                boardThumbnail.Dispose();
            }

            // The rollup panel's own contents are emptied as well, so the dictionary and the panel
            // start again in step.
            _rollupPanel.RemoveAndDisposeAll();
            _boardThumbnails.Clear();
        }

        void insertPanelThumbnail(int index, BoardType panelType)
        {
            IBoardThumbnail thumbnail = _panelThumbnailFactory.CreatePanelThumbnail(panelType);
            if (thumbnail != null)
            {
                thumbnail.MouseDown += thumbnail_MouseDown;
                thumbnail.Click += thumbnail_Click;

                _boardThumbnails[panelType] = thumbnail;
                _rollupPanel.Insert(index, thumbnail);
            }
        }

        void setControlConstraints()
        {
            _springLayout.DiscardConstraints();
            _springLayout.SetConstraint(Edge.Left, _rollupPanel, 0, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Right, _rollupPanel, 0, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Top, _rollupPanel, 0, Edge.Top, this);
            _springLayout.SetConstraint(Edge.Bottom, _rollupPanel, 0, Edge.Bottom, this);
        }

        void updateMinimumSize()
        {
            Size minimumSize = Size.Empty;

            KeyValuePair<BoardType, IBoardThumbnail> boardThumbnail = _boardThumbnails.FirstOrDefault();
            if(boardThumbnail.Value != null)
            {
                // Example: a thumbnail 120 wide and a drop-down button 16 wide give a minimum
                // width of 136 at the rollup panel's current height; with no thumbnails the
                // minimum stays Size.Empty.
                minimumSize = new Size(boardThumbnail.Value.Size.Width + _rollupPanel.DropDownButtonWidth, _rollupPanel.Height);
            }

            // Assigns only on a real change, so an unchanged size does not set MinimumSize again.
            if(minimumSize != MinimumSize)
            {
                MinimumSize = minimumSize;
            }
        }
    }
}
