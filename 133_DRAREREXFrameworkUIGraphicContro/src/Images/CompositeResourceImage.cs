/*
 * Takes its wrapper from the shared widget image resource manager by name and stretch flag;
 * disposal releases nothing.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Images
{
    public class CompositeResourceImage : CompositeImage
    {
        public CompositeResourceImage(string name, bool stretch = false)
        {
            Wrapper = WidgetImageResourceManager.Instance.GetWrapperFromResource(name, stretch);
        }

        protected override void OnDispose()
        {
        }
    }
}
