/*
 * Widget image whose wrapper holds one composite image for each state suffix found in resources.
 * Null or empty states fall back to the bare name.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Images
{
	public class WidgetResourceMultiStateImage : WidgetImage
	{
		public WidgetResourceMultiStateImage(string name, string[] states, bool stretch = false, bool isTiled = false) : base(isTiled)
		{
			Wrapper = WidgetImageResourceManager.Instance.GetWrapperFromResource(name, stretch, isTiled, states);
		}

		protected override void OnDispose()
		{
		}
	}
}
