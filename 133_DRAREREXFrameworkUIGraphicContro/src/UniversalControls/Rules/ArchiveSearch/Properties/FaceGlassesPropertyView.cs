/*
 * Binds the enum multi-select view to the glasses values, keeping Parameter.Glasses and
 * Source.Filter.FaceGlasses in step and listing EGlassesUnknown as the last item.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption(nameof(StringResources.ParameterView_GlassesParameter))]
    internal class FaceGlassesPropertyView : EnumMultiSelectPropertyView<DRAREREX.System.MomentQuest.Model.Criterion.Parameters.FaceGlassesParameter, EGlasses>
    {
        protected override string LabelText => StringResources.ParameterView_GlassesParameter;

        protected override EGlasses? UnknownValue => EGlasses.EGlassesUnknown;

        protected override int[] GetSelectedValues() => Parameter?.Glasses;

        protected override void SetSelectedValues(int[] values)
        {
            Parameter.Glasses = values;
            Source.Filter.FaceGlasses = values;
        }

        /// <summary>
        /// Only the filter copy is cleared; Parameter.Glasses keeps its values.
        /// </summary>
        protected override void ClearFilterValue()
        {
            Source.Filter.FaceGlasses = null;
        }
    }
}
