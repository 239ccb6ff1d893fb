/*
 * Wraps an Axiom image as a GMap tile image, exposing its size through the tile-image interfaces
 * and releasing the image when it is disposed.
 */
using System.IO;
using Axiom.Core;
using Axiom.Media;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using GMap.NET;

namespace DRAREREX.System.Map
{
    /// <summary>
    /// ѕредставл€ет реализацию изображени€ ..
    /// </summary>
    public class AxiomTileImage : PureImage, IAxiomTileImage
    {
        /// <summary>
        /// ”станавливает изображение ..
        /// </summary>
        public Image Image { get; set; }
        /// <summary>
        /// Width and Height both read 0 while no image is attached.
        /// </summary>
        public int Width { get { return Image == null ? 0 : Image.Width; } }
        public int Height { get { return Image == null ? 0 : Image.Height; } }
        public long SizeInBytes { get; set; }
    
        /// <summary>
        /// These explicit members give ITileImage callers the inherited Data stream and IsParent
        /// flag.
        /// </summary>
        MemoryStream ITileImage.Data { get { return Data; } }
    
        bool ITileImage.IsParent { get { return IsParent; } set { IsParent = value; } }

        /// <summary>
        /// ќсвобождает все таки заданные объектом 
        /// </summary>
        public override void Dispose()
        {
            // The image is skipped when the load failed, and clearing the property makes a
            // repeated Dispose skip it too.
            if (Image != null && !IsFailedLoad)
            {
                Image.Dispose();
                Image = null;
            }
    
            base.Dispose();
        }
    }
}
