/*
 * Shared singleton with no wrapper, so inherited members report it empty, zero-sized and
 * portionless.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Images
{
    public class CompositeEmptyImage : CompositeImage
    {
        public static CompositeEmptyImage Instance { get; } = new CompositeEmptyImage();

        private CompositeEmptyImage()
        {   
        }

        protected override void OnDispose()
        {
        }
    }
}
