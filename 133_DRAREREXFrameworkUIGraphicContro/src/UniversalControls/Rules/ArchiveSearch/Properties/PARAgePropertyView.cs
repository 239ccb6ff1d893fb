/*
 * Fills in the age details for the shared enum multi-select view: its label, EAgeUnknown as the
 * unknown member, and an int[] selection kept in Parameter.Ages and Source.Filter.PARAges.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("PARSearchRuleView_Age")]
    internal class PARAgePropertyView : EnumMultiSelectPropertyView<PARAgeParameter, EAge>
    {
        protected override string LabelText => StringResources.PARSearchRuleView_Age;
        protected override EAge? UnknownValue => EAge.EAgeUnknown;

        protected override int[] GetSelectedValues()
        {
            // Null when no Parameter is attached.
            return Parameter?.Ages;
        }

        protected override void SetSelectedValues(int[] values)
        {
            Parameter.Ages = values;
            Source.Filter.PARAges = values;
        }

        protected override void ClearFilterValue()
        {
            // Resets only the filter; Parameter.Ages is left as it is.
            Source.Filter.PARAges = null;
        }
    }
}
