/*
 * A camera picker with the same caption as CameraPropertyView but no empty entry, so no
 * from-condition choice is offered.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.Rules_Camera))]
    public class SingleCameraPropertyView : GroupComponentPropertyView
    {
        public SingleCameraPropertyView()
        {
            Caption = StringResources.Rules_Camera;
            EmptyItem = DisplayNameValue<string>.Empty;
        }
    }
}
