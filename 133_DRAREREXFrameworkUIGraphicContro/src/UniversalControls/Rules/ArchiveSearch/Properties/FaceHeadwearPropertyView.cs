/*
 * Fills in the headwear details for the shared enum multi-select view: its label, EHeadwearUnknown
 * as the unknown member, and an int[] selection written to both Parameter.Headwear and
 * Source.Filter.FaceHeadwear.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("ParameterView_HeadwearParameter")]
    internal class FaceHeadwearPropertyView :
        EnumMultiSelectPropertyView<FaceHeadwearParameter, EHeadwear>
    {
        protected override string LabelText => StringResources.ParameterView_HeadwearParameter;
        protected override EHeadwear? UnknownValue => EHeadwear.EHeadwearUnknown;

        protected override int[] GetSelectedValues()
        {
            // Null when the view has no Parameter.
            return Parameter?.Headwear;
        }

        protected override void SetSelectedValues(int[] values)
        {
            Parameter.Headwear = values;
            Source.Filter.FaceHeadwear = values;
        }

        protected override void ClearFilterValue()
        {
            // Clears the filter side only; the parameter keeps its values.
            Source.Filter.FaceHeadwear = null;
        }
    }
}
