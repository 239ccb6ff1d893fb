/*
 * Single-state widget image whose only state is a CompositeFileImage loaded from the given file.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Images
{
    /*
      An image from a file, containing a single state image
    */
    public class WidgetFileImage: WidgetImage
    {
        public WidgetFileImage(string fileName, bool stretch)
        {
            Wrapper = new WidgetImageWrapper(fileName, new []
            {
                new CompositeFileImage(fileName, stretch)
            });
        }

        protected override void OnDispose()
        {
            // Disposing each composite image disposes the bitmaps it loaded.
            Wrapper?.Images?.ForEach(i => i.Dispose());
        }
    }
}
