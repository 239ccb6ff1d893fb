/*
 * Holds a map camera's center, orientation and zoom and moves them in and out of storage through
 * one Serialize override. It can be built empty or from a Viewpoint, whose center and orientation
 * pass through MapBlConverter and are cast to Vector3. Serialize serves both saving and loading:
 * each SerializeProperty call gets the current value, and its result is assigned back, so a load
 * replaces the property.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using Axiom.Math;
using Norvivio.Bl.Maps;

namespace DRAREREX.BusinessLayer.Model.Map
{
    /// <summary>
    /// Map viewpoint for GIS map
    /// </summary>
    [Serializable]
    public class MapCameraViewpoint : SerializableObject2, IMapCameraViewpoint
    {
        private const string ENTRY_CAMERA_ZOOM = "cameraZoom";
        private const string ENTRY_CAMERA_CENTER = "cameraCenter";
        private const string ENTRY_CAMERA_ORIENTATION = "cameraOrientation";

        /// <summary>
        /// Default constructor
        /// </summary>
        public MapCameraViewpoint()
        {
        }

        /// <summary>
        /// Constructor from Viewpoint
        /// </summary>
        /// <param name="viewpoint"></param>
        public MapCameraViewpoint(Viewpoint viewpoint)
        {
            // The cast to Vector3 throws if MapBlConverter returns a value of another type.
            CameraCenter = (Vector3)MapBlConverter.Convert(viewpoint.Center);
            CameraOrientation = (Vector3)MapBlConverter.Convert(viewpoint.Orientation);
            CameraZoom = viewpoint.Zoom;
        }

        /// <inheritdoc/>
        public Vector3 CameraCenter { get; set; }

        /// <inheritdoc/>
        public Vector3 CameraOrientation { get; set; }

        /// <inheritdoc/>
        public double CameraZoom { get; set; }

        protected MapCameraViewpoint(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void Serialize(StreamingInfo info)
        {
            // Base entries are handled first; the keys below must match between writing and
            // reading.
            base.Serialize(info);

            // Vector3 values need V3.Serialize as their serializer; zoom, a double, uses the
            // default one.
            CameraCenter = info.SerializeProperty(ENTRY_CAMERA_CENTER, CameraCenter, serializer: V3.Serialize);

            CameraOrientation = info.SerializeProperty(ENTRY_CAMERA_ORIENTATION, CameraOrientation, serializer: V3.Serialize);

            CameraZoom = info.SerializeProperty(ENTRY_CAMERA_ZOOM, CameraZoom);
        }
    }
}
