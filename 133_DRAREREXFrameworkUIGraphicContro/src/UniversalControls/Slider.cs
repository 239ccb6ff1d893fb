/*
 * Flag-true ScrollBar restyled with slider images and an increment of 30; each read builds a new
 * style object.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public class Slider : ScrollBar
	{
		public Slider()
			: base(true)
		{
		}

		protected override ScrollBarStyle ScrollBarStyle
		{
			get
			{
				return new ScrollBarStyle()
				{
					SliderImage = "ScrollBar.SliderButton",
					BackgroundImage = "ScrollBar.SliderBack",
					Increment = 30
				};
			}
		}
	}
}
