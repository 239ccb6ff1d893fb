/*
 * Metadata for one camera's video: settable Lpr entries, source names and detector rectangles,
 * lines and zones, plus a read-only export area and export mask polygons as point arrays; it can
 * be cleared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.Contracts
{
    public interface IVideoDataMetadata
    {

        ICameraAdapter Camera { get; }
        bool IsEmpty { get; }
        void Clear();

        IList<LprMetadata> LprCollection { get; set; }
        ICollection<String> Sources { get; set; }

        ICollection<RectangleMetadata> DetectorRectangleCollection { get; set; } 
        ICollection<LineMetadata> DetectorLineCollection { get; set; } 
        ICollection<ZoneMetadata> DetectorZoneCollection { get; set; } 

        RectangleF ExportArea { get; }
        ICollection<PointF[]> ExportMaskCollection { get; }
    }
}
