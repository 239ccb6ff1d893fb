/*
 * Disposable contract for an image built from parts. It is indexed by column and row, yields image
 * portions for a given bounds rectangle, and returns one bitmap wrapper through GetImage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Images {
    public interface ICompositeImage : IDisposable {
        bool IsEmpty { get; }
        Size MinSize { get; }
        Size SumSize { get; }
        IEnumerable<ImagePortion> GetPortions(RectangleF bounds);
        IBitmapWrapper this[int column, int row] { get; }
        string Name { get; }
        IBitmapWrapper GetImage();
    }
}
