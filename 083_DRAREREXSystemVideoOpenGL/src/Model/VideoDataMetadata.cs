/*
 * Holds the overlay metadata tied to one camera: detector rectangles, lines and zones, LPR
 * entries, an export rectangle, export masks and source strings. Each collection getter returns a
 * fresh list copied from a private backing collection. Each setter keeps the caller's collection
 * by reference, so a later Clear empties that same collection.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Model
{
    internal class VideoDataMetadata : IVideoDataMetadata
    {
        private ICollection<RectangleMetadata> _detectorRectangles = new List<RectangleMetadata>();

        private ICollection<LineMetadata> _detectorLines = new List<LineMetadata>();

        private ICollection<ZoneMetadata> _detectorZones = new List<ZoneMetadata>();

        private ICollection<PointF[]> _exportMasks = new List<PointF[]>();

        private ICollection<string> _sources = new List<string>();

        public VideoDataMetadata(ICameraAdapter camera)
        {           
            // The camera is run through ArgumentNotNull before it is stored. Camera has no setter,
            // so it stays fixed for the life of the object.
            Camera = camera.ArgumentNotNull("camera");
        }

        public ICameraAdapter Camera { get; }

        #region IVideoDataMetadata Members

        /// <summary>
        /// True when the LPR entries, rectangles, lines and masks are all null or empty and
        /// ExportArea is an empty rectangle. Zones and sources do not affect the result.
        /// </summary>
        public bool IsEmpty =>
            LprCollection.IsNullOrEmpty() &&
            DetectorRectangleCollection.IsNullOrEmpty() &&
            DetectorLineCollection.IsNullOrEmpty() &&
            ExportArea.IsEmpty &&
            ExportMaskCollection.IsNullOrEmpty();           

        /// <summary>
        /// Empties the four backing collections in place. LprCollection, ExportArea and Sources
        /// keep their current values.
        /// </summary>
        public void Clear()
        {
            _detectorRectangles.Clear();            
            _detectorLines.Clear();
            _detectorZones.Clear();
            _exportMasks.Clear();
        }

        public IList<LprMetadata> LprCollection { get; set; }
        public ICollection<ZoneMetadata> DetectorZoneCollection
        {
            // ToList makes a snapshot, so editing the returned list does not change this object.
            // If null was assigned through the setter, ToList throws ArgumentNullException here,
            // and the same applies to the other copying getters.
            get { return _detectorZones.ToList(); }
            set { _detectorZones = value; }
        }

        public ICollection<RectangleMetadata> DetectorRectangleCollection
        {
            get { return _detectorRectangles.ToList(); }

            set { _detectorRectangles = value; }
        }

        public ICollection<LineMetadata> DetectorLineCollection
        {
            get { return _detectorLines.ToList(); }

            set { _detectorLines = value; }
        }

        public RectangleF ExportArea
        {
            get;
            set;
        }

        public ICollection<PointF[]> ExportMaskCollection
        {
            get { return _exportMasks.ToList(); }

            set { _exportMasks = value; }
        }

        public ICollection<string> Sources
        {
            get { return _sources.ToList(); }

            set { _sources = value; }
        }

        #endregion
    }
}
