/*
 * Fills in the clothing details for the shared enum multi-select view: its label, EClothesUnknown
 * as the unknown member, and an int[] selection written to Parameter.Clothes and
 * Source.Filter.PARClothes.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("PARSearchRuleView_Clothes")]
    internal class PARClothesPropertyView : EnumMultiSelectPropertyView<PARClothesParameter, EClothes>
    {
        protected override string LabelText => StringResources.PARSearchRuleView_Clothes;
        protected override EClothes? UnknownValue => EClothes.EClothesUnknown;

        protected override int[] GetSelectedValues()
        {
            // Yields null while no Parameter is set.
            return Parameter?.Clothes;
        }

        protected override void SetSelectedValues(int[] values)
        {
            Parameter.Clothes = values;
            Source.Filter.PARClothes = values;
        }

        protected override void ClearFilterValue()
        {
            // Only the filter is cleared; the parameter keeps its selection.
            Source.Filter.PARClothes = null;
        }
    }
}
