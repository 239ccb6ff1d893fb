/*
 * Shared singleton with no wrapper, so Images is empty, IsEmpty is true, and sizes, tiling and
 * color report empty values.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Images
{
    public class WidgetImageEmpty: WidgetImage
    {
        public static WidgetImageEmpty Instance { get; } = new WidgetImageEmpty();

        private WidgetImageEmpty()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
