/*
 * Boolean property view whose caption, both in the type attribute and when constructed, comes from
 * the send-email all-in-one resource entry.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("AutomaticRule_SendEmail_AllInOne")]
	public class AllInOnePropertyView : BoolPropertyView
	{
		public AllInOnePropertyView()
		{
			Caption = StringResources.AutomaticRule_SendEmail_AllInOne;
		}
	}
}
