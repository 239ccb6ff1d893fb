/*
 * Timeout property view whose type attribute names the offset resource key, while its constructor
 * sets the caption to the voice-notification duration text.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("Rules_Offset")]
	public class DurationPropertyView : TimeoutPropertyView
	{
		public DurationPropertyView()
		{
			Caption = StringResources.AutomaticRule_VoiceNotification_DurationFieldName;
		}
	}
}
