/*
 * Draws a relay marker whose material and bounding area come from its current style, and refreshes
 * it through Update whenever its state or style is set. The constructor stores style and state,
 * then runs the material, size, transform and entity setup steps in that order. When the marker is
 * pinned, the delete button is placed beside the marker and turned to face the camera. Otherwise
 * the inherited placement is used.
 */
using System;
using System.Drawing;
using DRAREREX.System.Map.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts.Entities;
using Axiom.Math;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal sealed class Relay : IpDeviceEquipmentMarkerEntity<IRelayMarker>, IRelay
    {
        private IRelayStyle _style;
        private RelayState _state;
        
        #region Constructor
        public Relay(
                IMapScene scene,
                IRelayMarker marker,
                IRelayStyle style,
                IEntityFactory entityFactory,
                RelayState state) :
            base (scene, marker, entityFactory)
        {
            // Both fields are stored before the setup calls, because the SelectMaterial and
            // GetBoundingAreaVertices overrides below read Style.
            _style = style;
            _state = state;
            SetMaterial();
            Size = PreferredSize;
            SetLocalTransform();
            CreateEntity();
        }
        #endregion Constructor

        #region Public
        public RelayState State
        {
            get { return _state; }

            set
            {
                // Setting the same state skips Update. Style's setter has no such check and
                // refreshes on every assignment.
                if (_state == value)
                    return;

                _state = value;
                Update();
            }
        }

        public IRelayStyle Style
        {
            get { return _style; }

            set
            {
                _style = value;
                Update();
            }
        }
        #endregion Public

        #region Protected
        protected override void UpdateDeleteButtonPosition()
        {
            if (Marker.PinnedState.IsPinned)
            {
                if (Node == null || DeleteButton == null) return;

                // The node position is projected to the screen plane, and an offset turned by the
                // camera orientation is added, so the offset runs along screen axes. For example,
                // a 20x20 button on a marker with Width 30 and Height 40 gives (-10 - 15, -10 +
                // 40, 0) = (-25, 30, 0). That puts the button left of the marker by half of each
                // width, and up by the marker height less half the button height.
                var start_point = Scene.ProjectToScreenPlane(Node.DerivedPosition);
                var end_point = new Vector3(-DeleteButton.Width / 2.0f - Width / 2.0f, - DeleteButton.Height / 2.0f + Height, 0);
                var derived_point_to_camera = start_point + Scene.Camera.DerivedOrientation * end_point;
                var button_derived_orientation = Scene.Camera.DerivedOrientation;

                var delete_button_derived_pos = DerivedPositionToRelative(derived_point_to_camera);
                // Undoing the node's own rotation leaves the button with the camera's orientation,
                // so it faces the viewer however the node is turned.
                var button_derived_orientation_in_node_space = Node.DerivedOrientation.Inverse() * button_derived_orientation;
                button_derived_orientation_in_node_space.Normalize();

                DeleteButton.LocalTransform = Matrix4.Compose(delete_button_derived_pos, Vector3.UnitScale, button_derived_orientation_in_node_space);
            }
            else
            {
                base.UpdateDeleteButtonPosition();
            }
        }

        protected override string SelectMaterial()
        {
            return Style.GetMaterialName(this);
        }

        protected override Point[] GetBoundingAreaVertices()
        {
            return Style.GetBoundingAreaVertices(this);
        }
        #endregion Private
    }
}
