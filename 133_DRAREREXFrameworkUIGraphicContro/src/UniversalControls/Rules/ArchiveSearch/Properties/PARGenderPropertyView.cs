/*
 * Fills in the gender details for the shared enum multi-select view: its label, GenderType.Unknown
 * as the unknown member, and an int[] selection written to Parameter.Genders and
 * Source.Filter.PARGenders.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("ParameterView_GenderParameter")]
    internal class PARGenderPropertyView : EnumMultiSelectPropertyView<PARGenderParameter, GenderType>
    {
        protected override string LabelText => StringResources.ParameterView_GenderParameter;
        protected override GenderType? UnknownValue => GenderType.Unknown;

        protected override int[] GetSelectedValues()
        {
            // Yields null while no Parameter is set.
            return Parameter?.Genders;
        }

        protected override void SetSelectedValues(int[] values)
        {
            Parameter.Genders = values;
            Source.Filter.PARGenders = values;
        }

        protected override void ClearFilterValue()
        {
            // Clears the filter only; Parameter.Genders is kept.
            Source.Filter.PARGenders = null;
        }
    }
}
