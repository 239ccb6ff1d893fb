/*
 * Draws a video camera's map marker as three stacked SVG images: a marker, a camera icon and a
 * recording indicator. Update reads the entity's selection, hover and state flags, picks each
 * image by name, and sets visibility and clipping. It also pushes a target scale into an animated
 * property, whose changes come back through scaleChanged to resize all three images and update the
 * entity. Update and that entity update both run through the same _guard.
 */
#region

using System.Drawing;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;


#endregion

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class CameraControl : ContainerWidget
    {
        #region Private

        private const string STATE_NORMAL       = "Normal";
        private const string STATE_ARMED        = "Armed";
        private const string STATE_ALERT        = "Alert";
        private const string STATE_INACTIVE     = "Inactive";
        private const string STATE_DISCONNECTED = "Disconnected";

        /// <summary>
        /// Selected or hovered markers use full size, others 88 percent, and both are multiplied by
        /// the map's icon scale.
        /// </summary>
        private const double SELECTED_SCALE = 1.0;
        private const double NORMAL_SCALE   = 0.88;

        #endregion

        public CameraControl(VideoCameraMarkerEntity camera)
        {
            // Marker and camera start with empty image names, and Update assigns the real images.
            _marker = new SvgWidget("");
            _camera = new SvgWidget("");
            _record = new SvgWidget(getImageName("Record_On")) {IsVisible = false};
            _entity = camera;

            AutoSize = true;

            var workingArea = new StackLayout
            {
                Items =
                {
                    _marker,
                    _camera,
                    _record
                }
            };

            Layout = workingArea;

            // scaleChanged is the callback for every change of this value.
            _scale = new AnimatedProperty<double>(scaleChanged);
        }

        #region Public

        public void Update()
        {
            _guard.Exec(() =>
                        {
                            // Example: a hovered marker on a map with IconScale 2 gets 1.0 × 2 =
                            // 2.0, and an idle one gets 0.88 × 2 = 1.76.
                            double scale = _entity.IsSelected || _entity.IsHovered
                                               ? SELECTED_SCALE
                                               : NORMAL_SCALE;
                            // The second argument is true only when IsSelected differs from the
                            // previous Update, so a change in hover alone passes false.
                            _scale.SetValue(scale * _entity.Scene.MapPlane.MapImage.Map.IconScale
                                          , _lastSelected != _entity.IsSelected);
                            _lastSelected = _entity.IsSelected;

                            _marker.Image = getImageName("Marker_" + getMarkerState());
                            bool isVideoFrameInclined = _entity.IsVideoFrameInclined;
                            _camera.IsVisible = isVideoFrameInclined;
                            if (isVideoFrameInclined)
                                _camera.Image = getImageName("Cam_" + getCamState());

                            // Without the camera icon, only the lower part of the marker image,
                            // from 0.586 to 1 vertically in normalized units, is shown.
                            _marker.Clip = isVideoFrameInclined
                                               ? Box.NORMALIZED
                                               : new Box(new Vertex(0, 0.586), new Vertex(1, 1));

                            // The indicator needs the camera icon shown, recording active and the
                            // camera connected.
                            _record.IsVisible = isVideoFrameInclined
                                                && _entity.State.IsRecordActive
                                                && !_entity.State.Disconnected;

                            Invalidate();
                        });
        }

        #endregion

        #region Private

        private static string getImageName(string name)
        {
            return "Map.Entities.VideoCamera." + name + ".svg";
        }

        private void scaleChanged()
        {
            _marker.Scale = _scale.Value;
            _camera.Scale = _scale.Value;
            _record.Scale = _scale.Value;

            // The entity is updated only after all three widgets carry the new scale.
            _guard.Exec(() => _entity.Update());
        }

        private string getMarkerState()
        {
            // Disconnected and inactive both give the Inactive marker, and alert takes priority
            // over armed.
            if (_entity.State.Disconnected || _entity.State.IsInactive)
                return STATE_INACTIVE;
            if (_entity.State.IsAlert)
                return STATE_ALERT;

            return !_entity.State.IsArmed ? STATE_NORMAL : STATE_ARMED;
        }

        private string getCamState()
        {
            // The camera icon has no Armed image: it shows Disconnected for disconnected or
            // inactive cameras, and otherwise Alert or Normal.
            return !_entity.State.Disconnected && !_entity.State.IsInactive
                       ? _entity.State.IsAlert
                             ? STATE_ALERT
                             : STATE_NORMAL
                       : STATE_DISCONNECTED;
        }
        #endregion

        #region Data

        private readonly SvgWidget _marker;
        private readonly SvgWidget _camera;
        private readonly SvgWidget _record;
        private readonly VideoCameraMarkerEntity _entity;
        private readonly AnimatedProperty<double> _scale;
        private bool _lastSelected;
        private NoRecursionGuard _guard;

        #endregion
    }
}
