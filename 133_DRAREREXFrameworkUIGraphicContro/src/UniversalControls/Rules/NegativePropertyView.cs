/*
 * Sets IsPositive to false, so the inherited Rules property reads the parent's negative rule list.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("Rules_DoElse")]
	public class NegativePropertyView : PositivePropertyView
	{
		protected override bool IsPositive => false;
	}
}
