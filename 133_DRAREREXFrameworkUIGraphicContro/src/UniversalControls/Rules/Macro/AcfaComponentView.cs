/*
 * A group component picker shown as a detector. It offers an empty item, disables group selection
 * and is valid only when the base checks pass and Value is not null.
 */
using System;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro
{
    [Caption("Rules_Detector")]
    public class AcfaComponentView : GroupComponentPropertyView
    {
        public AcfaComponentView()
        {
            Caption = StringResources.Rules_Detector;
            EmptyItem = DisplayNameValue<String>.Empty;
            DisableSelectGroups = true;
        }

        protected override bool IsThisValid
        {
            get
            {
                // Choosing the empty item leaves the view invalid.
                return base.IsThisValid && Value != null;
            }
        }

    }
}
