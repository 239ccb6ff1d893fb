using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.Images;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class ImageWidget : UniversalWidget
    {
        /// <summary>
        /// Имя картинки, что задается через конструктор.
        /// </summary>
        public string Image { get; }

        /// <summary>
        /// Конструктор, берет изображение из стандартной директории
        /// </summary>
        /// <param name="imageName">картинка</param>
        /// <param name="setSize">устанавливать размер виджета по размеру картинки</param>
        public ImageWidget( string imageName = "", bool setSize = false )
        {
            // A null or empty name gives no image and leaves the size unchanged.
            Image = imageName;

            SetImage(string.IsNullOrEmpty( imageName ) ? null : new WidgetResourceImage( imageName, !setSize, false ), setSize );
        }

        /// <summary>
        /// A null image is ignored and the current image is kept. setSize fixes the size to the
        /// image's SumSize; otherwise only Size is set.
        /// </summary>
        public void SetImage( IWidgetImage image, bool setSize = false )
        {
            if ( image is null )
                return;

            BackgroundImage = image;

            if ( setSize )
                FixedSize = BackgroundImage.SumSize;
            else
                Size = BackgroundImage.SumSize;
        }
    }
}
