/*
 * Draws a sensor marker that can carry a level text label, placed to the right of the marker and
 * turned to face the camera. Setting Level creates the label on the first non-empty text and
 * disposes it on null or empty text, so LevelLabel is null whenever no level is shown. The label
 * is attached to the sensor's node and repositioned whenever the node updates from its parent. It
 * also takes the sensor's enabled flag, visibility, priority and render queue group. The reported
 * total size grows to include the label, and the delete button is shifted past it.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.Framework.Utility;
using Axiom.Math;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal sealed class Sensor : IpDeviceEquipmentMarkerEntity<ISensorMarker>, ISensor
    {   
        /// <summary>
        /// This gap between the marker and the level label is used in the label position, in
        /// TotalWidth and in the delete button shift.
        /// </summary>
        public const float LEVEL_LABEL_INDENT_FROM_MARKER = 5.0f;

        private SensorState _state;
        private ISensorStyle _style;

        public ILabel LevelLabel { get; private set; }
        public event EventHandler LevelLabelPositionChanged;

        #region Constructor
        public Sensor(
                IMapScene scene,
                ISensorMarker marker,
                ISensorStyle style,
                SensorState state,
                IEntityFactory entityFactory) :
            base (scene, marker, entityFactory)
        {
            _state = state;
            _style = style;
            SetMaterial();
            Size = PreferredSize;
            SetLocalTransform();
            CreateEntity();
        }
        #endregion Constructor

        #region Public
        public SensorState State
        {
            get { return _state; }

            set
            {
                if (_state == value)
                    return;

                _state = value;
                Update();
            }
        }

        public ISensorStyle Style
        {
            get { return _style; }

            set
            {
                _style = value;
                Update();
            }
        }

        public string Level
        {
            // Returns null when no label exists, so a cleared level and an empty level both read
            // back as null.
            get => LevelLabel != null ? LevelLabel.Text : null;
            set
            {
                if(string.IsNullOrEmpty(value))
                {
                    if(LevelLabel != null)
                    {
                        LevelLabel.Dispose();
                        LevelLabel = null;
                    }
                }
                else
                {
                    if(LevelLabel == null)
                    {
                        // One label is created here and then reused for later text changes until
                        // the level is cleared.
                        LevelLabel = createLabel();
                    }
                    LevelLabel.Text = value;
                    UpdateLevelLabelPosition();
                }
            }
        }
        #endregion Public

        #region Protected
        protected override string SelectMaterial()
        {
            return Style.GetMaterialName(this);
        }

        protected override Point[] GetBoundingAreaVertices()
        {
            return Style.GetBoundingAreaVertices(this);
        }

        public override float TotalHeight => !string.IsNullOrEmpty(Level) ? Math.Max(LevelLabel.Height, base.TotalHeight) : base.TotalHeight;

        /// <summary>
        /// Level is non-empty only while LevelLabel exists, so the label is never read when it is
        /// null. For example, marker Width 30 and label Width 40 give 5 + 40 + 30 = 75, unless the
        /// base width is larger.
        /// </summary>
        public override float TotalWidth => !string.IsNullOrEmpty(Level) ? Math.Max(LEVEL_LABEL_INDENT_FROM_MARKER + LevelLabel.Width + Width, base.TotalWidth) : base.TotalWidth;

        protected override void OnEnabledChanged()
        {
            if (LevelLabel != null)
                LevelLabel.IsEnabled = IsEnabled;

            base.OnEnabledChanged();
        }

        protected override void AttachChildren()
        {
            LevelLabel?.AttachTo(Node);
            base.AttachChildren();
        }

        protected override void OnNodeUpdatedFromParent()
        {
            // The label position depends on the node's derived position and on the camera, so it
            // is recomputed on every update from the parent.
            UpdateLevelLabelPosition();
            base.OnNodeUpdatedFromParent();
        }

        private void UpdateLevelLabelPosition()
        {
            if (LevelLabel == null || Node == null) return;

            var start_point = Scene.ProjectToScreenPlane(Node.DerivedPosition); // начальная точка
            // X puts the label centre one indent plus half of both widths from the marker centre.
            // Width 30 and label Width 40 give 5 + 35 = 40, which leaves the label's left edge 5
            // past the marker's right edge. Y raises it by half the marker height.
            var end_point = new Vector3(LEVEL_LABEL_INDENT_FROM_MARKER + (LevelLabel.Width + Width) / 2, Height / 2, 0); // конечная точка
            var camera_orientation = Scene.Camera.DerivedOrientation;
            var derived_point_to_camera = start_point + camera_orientation * end_point;

            var override_level_label_derived_pos = DerivedPositionToRelative(derived_point_to_camera);
            var level_label_derived_orientation = Node.DerivedOrientation.Inverse() * camera_orientation;
            level_label_derived_orientation.Normalize();

            LevelLabel.LocalTransform = Matrix4.Compose(override_level_label_derived_pos, Vector3.UnitScale, level_label_derived_orientation);

            CallHelper.Call(LevelLabelPositionChanged, this);
        }

        protected override void UpdateDeleteButtonPosition()
        {
            base.UpdateDeleteButtonPosition();

            if (LevelLabel == null) return;

            // After the base placement, the button transform is multiplied by one composed from an
            // x offset of the indent plus the label width.
            Vector3 start_point = new Vector3(LEVEL_LABEL_INDENT_FROM_MARKER + LevelLabel.Width, 0, 0);
            DeleteButton.LocalTransform = DeleteButton.LocalTransform * Matrix4.Compose(start_point, Vector3.UnitScale, Quaternion.Zero);
        }

        protected override void OnVisibleChanged()
        {
            // Passing true ties the label to the sensor's own visibility. A label hidden through
            // IsLevelLabelVisible therefore shows again on any visibility change while the sensor
            // is visible.
            SetLevelLabelVisibility(true);
            base.OnVisibleChanged();
        }

        public bool IsLevelLabelVisible
        {
            // This property is write-only: the label shows only while both this value and
            // IsVisible are true.
            set { SetLevelLabelVisibility(value); }
        }

        private void SetLevelLabelVisibility(bool visible)
        {
            if (LevelLabel == null) return;

            LevelLabel.IsVisible = IsVisible && visible;
        }

        protected override void OnPriorityChanged()
        {
            base.OnPriorityChanged();
            if (LevelLabel != null)
                LevelLabel.Priority = Priority;
        }

        protected override void OnRenderQueueGroupChanged()
        {
            base.OnRenderQueueGroupChanged();
            if (LevelLabel != null)
                LevelLabel.RenderQueueGroup = RenderQueueGroup;
        }

        protected override void dispose(bool disposeManagedResources)
        {
            // The IsDisposed check keeps repeated calls from disposing the label again.
            if (!IsDisposed && disposeManagedResources)
            {
                if(LevelLabel != null)
                    LevelLabel.Dispose();
            }

            base.dispose(disposeManagedResources);
        }


        #endregion Private
    }
}
