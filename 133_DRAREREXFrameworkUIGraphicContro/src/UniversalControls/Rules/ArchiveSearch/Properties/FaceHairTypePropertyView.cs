/*
 * Fills in the hair-type details for the shared enum multi-select view: its label,
 * EHairTypeUnknown as the unknown member, and an int[] selection kept in both Parameter.HairType
 * and Source.Filter.FaceHairType.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("ParameterView_HairTypeParameter")]
    internal class FaceHairTypePropertyView :
        EnumMultiSelectPropertyView<FaceHairTypeParameter, EHairType>
    {
        protected override string LabelText => StringResources.ParameterView_HairTypeParameter;
        protected override EHairType? UnknownValue => EHairType.EHairTypeUnknown;

        protected override int[] GetSelectedValues()
        {
            // Returns null when no Parameter is set yet.
            return Parameter?.HairType;
        }

        protected override void SetSelectedValues(int[] values)
        {
            Parameter.HairType = values;
            Source.Filter.FaceHairType = values;
        }

        protected override void ClearFilterValue()
        {
            // Only the filter is cleared; Parameter.HairType keeps its last selection.
            Source.Filter.FaceHairType = null;
        }
    }
}
