/*
 * One-state image whose state is the shared empty composite, keyed by the color name.
 */
using DRAREREX.Framework.Utility;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.Images
{
    public class WidgetColorImage : WidgetImage
    {
        public WidgetColorImage(Color color) 
        {
            Color = color;
            Wrapper = new WidgetImageWrapper(color.Name, new[]
            {
                CompositeEmptyImage.Instance
            });
        }

        /// <summary>
        /// Counts as non-empty while it has a state, so the base Color getter returns the color
        /// instead of Color.Empty.
        /// </summary>
        public override bool IsEmpty => Images.IsNullOrEmpty();

        protected override void OnDispose()
        {
        }
    }
}
