/*
 * Component picker for a voice notification's audio source; only its caption differs from the base
 * view.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class AudioSourcePropertyView : ComponentPropertyView
    {
        public AudioSourcePropertyView()
        {
            Caption = StringResources.AutomaticRule_VoiceNotification_AudioSource;
        }
    }
}
