/*
 * Group-component property view captioned with the Rules_Camera string whose EmptyItem is
 * DisplayNameValue<string>.Empty.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.Rules_Camera))]
    public class CheckCameraPropertyView : GroupComponentPropertyView
    {
        public CheckCameraPropertyView()
        {
            Caption = StringResources.Rules_Camera;
            EmptyItem = DRAREREX.Framework.Utility.DisplayNameValue<string>.Empty;
        }
    }
}
