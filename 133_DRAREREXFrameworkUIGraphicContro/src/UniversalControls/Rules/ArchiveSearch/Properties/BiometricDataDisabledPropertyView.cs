/*
 * Shows a fixed localized notice, set once in the constructor, that biometric data for face search
 * is disabled.
 */
#region Using Directives

using DRAREREX.Framework.UI.LocalizableResources;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    public class BiometricDataDisabledPropertyView : NotificationPropertyView
    {
        public BiometricDataDisabledPropertyView()
        {
            SetText(StringResources.FaceSearch_NotificationMessageBiometricDataDisabled);
        }
    }
}
