/*
 * Builds a parameter row whose editor is a compass-style direction control with eight sectors, one
 * for each of eight orientations, each with its own skin. The direction control is created after
 * the base constructor has placed the header and remove button, and its Click and Orientation are
 * exposed as the view's own. Layout is finished only when the skin is applied: the direction sits
 * left of the remove button and the header fills the space from the left edge up to the direction,
 * with Offset as the gap between them.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Direction;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
    public class DirectionParameterView : BaseParameterView, IDirectionParameterView
    {
        #region Constants
        public const string NORTH_DIRECTION_SECTOR_SKINID = "{8E5559D3-ABC5-4D40-A3EB-3B65326374EF}";
        public const string NORTH_EAST_DIRECTION_SECTOR_SKINID = "{81E1EBFE-30E1-4E43-A103-338B11A5EFEE}";
        public const string EAST_DIRECTION_SECTOR_SKINID = "{40DE5AD5-E009-4232-9FF0-544FA2DB6FD1}";
        public const string SOUTH_EAST_DIRECTION_SECTOR_SKINID = "{E66879FF-0FC4-48E7-993B-3A1D417F0FFF}";
        public const string SOUTH_DIRECTION_SECTOR_SKINID = "{418DDA97-53E1-4511-A795-AD8A9BE877DD}";
        public const string SOUTH_WEST_DIRECTION_SECTOR_SKINID = "{18F4944A-F9E4-4CC6-B3C8-EA59CBEFB333}";
        public const string WEST_DIRECTION_SECTOR_SKINID = "{54BD4644-12FC-4331-90F5-85B7857D9989}";
        public const string NORTH_WEST_DIRECTION_SECTOR_SKINID = "{0DBAEF59-3FA9-428F-8C69-2BACC69E4E8C}";
        public const string DIRECTION_SKIN_ID = "{8339E1E8-E923-4F48-AA77-AB8D283723B6}";
        #endregion

        #region Private fields
        private readonly IDirection _direction; 
        #endregion

        #region Constructors
        public DirectionParameterView(IUIControlsFactory factory, IGraphicControlRenderer renderer): base(factory, renderer)
        {
            // The eight sectors are built before the direction control and passed to the factory
            // in one sequence at creation.
            _direction = factory.CreateDirection(DIRECTION_SKIN_ID, createsDirectionSectors());
            _direction.SkinApplied += direction_SkinApplied;
            Controls.Add(_direction);
        }
        #endregion

        #region IDirectionParameterView implementation
        public event EventHandler Click
        {
            add
            {
                _direction.Click += value;
            }
            remove
            {
                _direction.Click -= value;
            }
        }
        public Orientation Orientation
        {
            get { return _direction.Orientation; }
            set { _direction.Orientation = value; }
        }
        #endregion

        #region Overrided methods
        /// <summary>
        /// Constraints depend on Offset and on skinned sizes, so they are rebuilt here; a change to
        /// Offset takes effect only at the next skin application.
        /// </summary>
        protected override void OnSkinApplied()
        {
            setConstraints();
            base.OnSkinApplied();
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Sizes the direction control to its background image so the layout works with its real
        /// size; with no image the size is left as it was.
        /// </summary>
        private void direction_SkinApplied(object sender, EventArgs e)
        {
            if (_direction.BackgroundImage != null)
            _direction.Size = ResourceManager.GetResourceSize(_direction.BackgroundImage);
        }
        #endregion


        #region Private methods
        private void setConstraints()
        {
            // Removing the header and direction from the layout first clears constraints set by an
            // earlier call before the new ones are added.
            SpringLayout.RemoveLayoutControl(HeaderLabel);
            SpringLayout.RemoveLayoutControl(_direction);

            SpringLayout.SetConstraint(Edge.VerticalCenter, _direction, 0, Edge.VerticalCenter, this);
            // Example: with Offset 5, the direction's right edge sits 5 units left of the button's
            // left edge, and the header's right edge sits 5 units left of the direction.
            SpringLayout.SetConstraint(Edge.Right, _direction, -Offset, Edge.Left, RemoveParameterButton);

            SpringLayout.SetConstraint(Edge.Top, HeaderLabel, 0, Edge.Top, this);
            SpringLayout.SetConstraint(Edge.Bottom, HeaderLabel, 0, Edge.Bottom, this);
            SpringLayout.SetConstraint(Edge.Right, HeaderLabel, -Offset, Edge.Left, _direction);
            SpringLayout.SetConstraint(Edge.Left, HeaderLabel, 0, Edge.Left, this);
        }

        /// <summary>
        /// Sectors are added in the order N, NE, NW, E, S, SE, SW, W, which differs from the order
        /// of the constants above.
        /// </summary>
        private IEnumerable<IDirectionSector> createsDirectionSectors()
        {
            IList<IDirectionSector> directions = new List<IDirectionSector>();
            directions.Add(Factory.CreateDirectionSector(NORTH_DIRECTION_SECTOR_SKINID, Orientation.North));
            directions.Add(Factory.CreateDirectionSector(NORTH_EAST_DIRECTION_SECTOR_SKINID, Orientation.NorthEast));
            directions.Add(Factory.CreateDirectionSector(NORTH_WEST_DIRECTION_SECTOR_SKINID, Orientation.NorthWest));
            directions.Add(Factory.CreateDirectionSector(EAST_DIRECTION_SECTOR_SKINID, Orientation.East));
            directions.Add(Factory.CreateDirectionSector(SOUTH_DIRECTION_SECTOR_SKINID, Orientation.South));
            directions.Add(Factory.CreateDirectionSector(SOUTH_EAST_DIRECTION_SECTOR_SKINID, Orientation.SouthEast));
            directions.Add(Factory.CreateDirectionSector(SOUTH_WEST_DIRECTION_SECTOR_SKINID, Orientation.SouthWest));
            directions.Add(Factory.CreateDirectionSector(WEST_DIRECTION_SECTOR_SKINID, Orientation.West));

            return directions;
        }
        #endregion
    }
}
