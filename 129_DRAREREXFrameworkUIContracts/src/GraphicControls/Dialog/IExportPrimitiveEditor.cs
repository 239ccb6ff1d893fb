/*
 * Overlay editor on a device preview for an export area and mask polygons. The area can be set
 * directly as a rectangle or attached as an editable rectangle primitive, and it can be removed
 * again. Masks are added as graphic primitives, cleared together, and read back as point arrays.
 * Edits raise PrimitiveChanged, and the area and mask visibility are switched separately.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog
{
    public interface IExportPrimitiveEditor : ITopControlForDevicePreview
    {
        event EventHandler PrimitiveChanged;

        void UpdateLocations();

        IZoomController ZoomController { get; set; }

        RectangleF ExportArea { get; set; }

        IEnumerable<PointF[]> MaskCollection { get; }

        bool IsMaskVisible { get; set; }

        bool IsAreaVisible { get; set; }

        void AddExportAreaPrimitive(IEditableBookmarkRectanglePrimitive primitive);

        void RemoveExportAreaPrimitive();

        void ClearMaskPrimitives();

        void AddMaskPrimitive(IGraphicPrimitive maskPrimitive);
    }
}
