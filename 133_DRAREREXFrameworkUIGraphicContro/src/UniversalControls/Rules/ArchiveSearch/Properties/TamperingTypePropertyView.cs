/*
 * Fills in the tampering-type details for the shared enum multi-select view. The selected values
 * are kept as an int[] in both Parameter.TamperingType and Source.Filter.TamperingType.
 */
using static Norvivio.Bl.Events.DetectorEvent.Types;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("ParameterView_TamperingType")]
    internal class TamperingTypePropertyView :
        EnumMultiSelectPropertyView<TamperingTypeParameter, TamperInfo.Types.ETamperType>
    {
        protected override string LabelText => StringResources.ParameterView_TamperingType;
        /// <summary>
        /// Returns null, so unlike the face and PAR views this one gives the base no enum member to
        /// treat as unknown.
        /// </summary>
        protected override TamperInfo.Types.ETamperType? UnknownValue => null;

        protected override int[] GetSelectedValues()
        {
            return Parameter?.TamperingType;
        }

        protected override void SetSelectedValues(int[] values)
        {
            Parameter.TamperingType = values;
            Source.Filter.TamperingType = values;
        }

        protected override void ClearFilterValue()
        {
            // Only the filter is cleared; Parameter.TamperingType keeps its values.
            Source.Filter.TamperingType = null;
        }
    }
}
