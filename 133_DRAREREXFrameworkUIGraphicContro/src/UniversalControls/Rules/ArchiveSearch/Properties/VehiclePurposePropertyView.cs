/*
 * Lets the user choose one vehicle purpose from every EVehiclePurpose value and stores it as an
 * int in Parameter.VehiclePurpose and Source.Filter.VehiclePurpose. FillControls casts the stored
 * int to the enum to select the matching item. FillData converts the selection back to an int.
 * Removal by the remove button sets the filter to -1.
 */
using System.Linq;
using static Norvivio.Bl.Events.DetectorEvent.Types;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using System;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("LPRSearchRuleView_VehiclePurpose")]
    internal class VehiclePurposePropertyView : ArchiveSearchPropertyView<VehiclePurposeParameter>
    {
        private readonly ComboBox _enumValues = new ComboBox();

        public VehiclePurposePropertyView()
        {
            var layout = new BoxLayout();
            layout.Items.Add(new Label { Text = StringResources.LPRSearchRuleView_VehiclePurpose });
            _enumValues.ReadOnly = true;
            _enumValues.NeedSelection = true;
            _enumValues.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 2);
            // Each change of the shown text calls the base class's RefillData.
            _enumValues.TextChanged += (o, e) => RefillData();
            // Enum.GetValues returns the members in order of their underlying values, which sets
            // the item order; each item's data is the enum value itself.
            Enum.GetValues(typeof (AutoRecognitionResultEx.Types.EVehiclePurpose))
                .Cast<AutoRecognitionResultEx.Types.EVehiclePurpose>().ForEach(i =>
                {
                    _enumValues.Items.Add(i.ToLocalizedString(), i);
                });
            layout.Items.Add(_enumValues);
            Layout = layout;
        }

         protected override void OnBeforeRemoved(bool byRemoveButton)
         {
            base.OnBeforeRemoved(byRemoveButton);
            if (byRemoveButton)
                Source.Filter.VehiclePurpose = -1;
        }

        protected override Task FillControls()
        {
            // The int is cast to the enum so the value matches the enum-typed item data.
            _enumValues.SelectedData = (AutoRecognitionResultEx.Types.EVehiclePurpose) Parameter.VehiclePurpose;
            Source.Filter.VehiclePurpose = Parameter.VehiclePurpose;
            return Task.CompletedTask;
        }

        protected override void FillData()
        {
            // SelectedData is unboxed as the enum and then converted to int, so a selection must
            // exist.
            Source.Filter.VehiclePurpose =
                Parameter.VehiclePurpose = (int) (AutoRecognitionResultEx.Types.EVehiclePurpose) _enumValues.SelectedData;
        }
    }
}
