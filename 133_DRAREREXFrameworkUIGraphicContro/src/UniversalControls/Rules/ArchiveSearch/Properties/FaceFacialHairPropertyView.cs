/*
 * Binds the enum multi-select view to the facial-hair values, keeping Parameter.FacialHair and
 * Source.Filter.FaceFacialHair in step and listing EFacialHairUnknown as the last item.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption(nameof(StringResources.ParameterView_FacialHairParameter))]
    internal class FaceFacialHairPropertyView : EnumMultiSelectPropertyView<DRAREREX.System.MomentQuest.Model.Criterion.Parameters.FaceFacialHairParameter, EFacialHair>
    {
        protected override string LabelText => StringResources.ParameterView_FacialHairParameter;

        protected override EFacialHair? UnknownValue => EFacialHair.EFacialHairUnknown;

        /// <summary>
        /// This is null until a parameter is set, as during the base constructor, and the base
        /// treats null as nothing selected.
        /// </summary>
        protected override int[] GetSelectedValues() => Parameter?.FacialHair;

        protected override void SetSelectedValues(int[] values)
        {
            Parameter.FacialHair = values;
            Source.Filter.FaceFacialHair = values;
        }

        protected override void ClearFilterValue()
        {
            Source.Filter.FaceFacialHair = null;
        }
    }
}
