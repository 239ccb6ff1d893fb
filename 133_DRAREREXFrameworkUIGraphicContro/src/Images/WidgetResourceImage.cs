/*
 * Widget image whose wrapper comes from the shared cache, built from one resource name without
 * states. Disposal releases nothing.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Images
{
	public class WidgetResourceImage : WidgetImage
	{
		public WidgetResourceImage(string name, bool stretch = false, bool isTiled = false) : base(isTiled)
		{
			Wrapper = WidgetImageResourceManager.Instance.GetWrapperFromResource(name, stretch, isTiled, null);
		}

		protected override void OnDispose()
		{
		}
	}
}
