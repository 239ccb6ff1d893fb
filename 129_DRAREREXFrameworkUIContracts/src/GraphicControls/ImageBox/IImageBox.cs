/*
 * Base widget contract for showing an image, either chosen by key or loaded from a bitmap under a
 * key.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox {
    public interface IImageBox : IWidget, ITextureHolder {
        string Image { get; set; }
        /// <summary>
        /// A byte, so the range is 0 to 255.
        /// </summary>
        byte Alpha { get; set; }
        ImageLayoutType ImageLayout { get; set; }
        bool Fit { get; set; }
        Size ImageSize { get; }
        void LoadImage(Bitmap bmp, string imageKey);
    }
}
