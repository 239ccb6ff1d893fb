/*
 * A time-offset property view captioned with the rules offset resource, set both by attribute and
 * at construction.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption(nameof(StringResources.Rules_Offset))]
	public class OffsetPropertyView : TimeOffsetPropertyView
	{
		public OffsetPropertyView()
		{
			Caption = StringResources.Rules_Offset;
		}
	}
}
