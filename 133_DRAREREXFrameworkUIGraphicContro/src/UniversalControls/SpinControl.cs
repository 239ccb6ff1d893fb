/*
 * Flag-false ScrollBar styled as a spin control with plus and minus images and an increment of 1.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public class SpinControl : ScrollBar
	{
		protected override ScrollBarStyle ScrollBarStyle
		{
			get
			{
				return new ScrollBarStyle()
				{
					PlusImage = "SpinControl.Plus",
					MinusImage = "SpinControl.Minus",
					Increment = 1,
				};
			}
		}

		public SpinControl()
			: base(false)
		{
		}
	}
}
