/*
 * A camera picker whose empty entry, valued string.Empty, stands for the camera taken from the
 * condition.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.Rules_Camera))]
    public class CameraPropertyView : GroupComponentPropertyView
    {
        public CameraPropertyView()
        {
            Caption = StringResources.Rules_Camera;
            EmptyItem = new DisplayNameValue<string>(
                StringResources.Rules_CameraFromCondition,
                string.Empty);
        }

        public override object DataSource
        {
            set
            {
                base.DataSource = value;

                // After the base data source is set, that entry is removed when the macro is
                // continuous and not folded into a positive chain.
                if (IsContinuousMacro() && !IsFoldedIntoPositiveChain())
                    EmptyItem = DisplayNameValue<string>.Empty;
            }
        }
    }
}
