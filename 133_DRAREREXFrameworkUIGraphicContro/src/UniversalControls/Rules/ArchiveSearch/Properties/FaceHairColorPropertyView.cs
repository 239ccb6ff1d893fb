/*
 * Binds the enum multi-select view to the hair-color values, keeping Parameter.HairColor and
 * Source.Filter.FaceHairColor in step and listing EHairColorUnknown as the last item.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption(nameof(StringResources.ParameterView_HairColorParameter))]
    internal class FaceHairColorPropertyView : EnumMultiSelectPropertyView<DRAREREX.System.MomentQuest.Model.Criterion.Parameters.FaceHairColorParameter, EHairColor>
    {
        protected override string LabelText => StringResources.ParameterView_HairColorParameter;

        protected override EHairColor? UnknownValue => EHairColor.EHairColorUnknown;

        protected override int[] GetSelectedValues() => Parameter?.HairColor;

        protected override void SetSelectedValues(int[] values)
        {
            // Parameter is used here without a null check, so this must run only after a parameter
            // has been assigned.
            Parameter.HairColor = values;
            Source.Filter.FaceHairColor = values;
        }

        protected override void ClearFilterValue()
        {
            Source.Filter.FaceHairColor = null;
        }
    }
}
