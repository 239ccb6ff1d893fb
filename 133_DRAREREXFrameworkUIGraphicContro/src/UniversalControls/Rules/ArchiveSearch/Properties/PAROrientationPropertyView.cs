/*
 * Fills in the body-orientation details for the shared enum multi-select view: its label,
 * EOrientationUnknown as the unknown member, and an int[] selection kept in both
 * Parameter.Orientations and Source.Filter.PAROrientations.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("PARSearchRuleView_Orientation")]
    internal class PAROrientationPropertyView :
        EnumMultiSelectPropertyView<PAROrientationParameter, EOrientation>
    {
        protected override string LabelText => StringResources.PARSearchRuleView_Orientation;
        protected override EOrientation? UnknownValue => EOrientation.EOrientationUnknown;

        protected override int[] GetSelectedValues()
        {
            // Null when the view has no Parameter.
            return Parameter?.Orientations;
        }

        protected override void SetSelectedValues(int[] values)
        {
            Parameter.Orientations = values;
            Source.Filter.PAROrientations = values;
        }

        protected override void ClearFilterValue()
        {
            // Resets the filter side only; the parameter keeps its orientations.
            Source.Filter.PAROrientations = null;
        }
    }
}
