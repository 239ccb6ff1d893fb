using System.IO;
using Axiom.Media;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Map;
using GMap.NET;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map
{
    /// <summary>
    /// ѕредставл€ет фабрику изображений ..
    /// </summary>
    public class AxiomTileImageFactory : TileImageFactory
    {
        /// <summary>
        /// ƒескриптор фабрики ..
        /// </summary>
        public static readonly AxiomTileImageFactory Instance = new AxiomTileImageFactory();

        //===========================================================================================================
        /// <summary>
        /// —оздает новое изображение дл€ данного потока ..
        /// </summary>
        /// <param name="stream">”казывает данные дл€ загрузки изображени€ ..</param>
        public override PureImage FromStream(Stream stream)
        {
            try
            {
                // The third argument asks for image data validation on load, so a corrupt tile
                // throws here instead of later in the renderer.
                Image image = Image.FromStream(stream, string.Empty, true);
                
                // SizeInBytes is taken from the image size value rather than the stream length.
                return new AxiomTileImage { Image = image, SizeInBytes = image.Size };
            }
            catch
            {
                // Any decode failure yields null instead of an exception, so callers must treat
                // null as a tile that could not be loaded.
                return null;
            }
        }
        
        /// <summary>
        /// ‘ункци€ сохранени€ данных ..
        /// </summary>
        /// <param name="stream">”казывает входной поток </param>
        public override bool Save(Stream stream, PureImage image)
        {
            // Only AxiomTileImage instances can be saved; any other PureImage yields false.
            IAxiomTileImage tileImage = image as AxiomTileImage;

            if (stream != null && tileImage != null && tileImage.Data != null)
            {
                // The raw bytes the tile was loaded from are copied unchanged, so no re-encoding
                // takes place.
                StreamHelper.CopyToStream(image.Data, stream, true);
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}
