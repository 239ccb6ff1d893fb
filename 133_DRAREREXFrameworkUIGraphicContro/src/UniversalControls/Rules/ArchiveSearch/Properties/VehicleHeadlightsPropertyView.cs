/*
 * Lets the user choose a headlights status from a read-only combo box and stores it as an int in
 * Parameter.VehicleHeadlights and Source.Filter.VehicleHeadlights. Items hold EHeadlightsStatus
 * values as data. FillControls turns the stored int into the enum to select an item and copies it
 * to the filter. FillData turns the selected item back into an int for both.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using StringResources = DRAREREX.Framework.UI.LocalizableResources.StringResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
  /// <summary>
  /// Параметр OCR-результата - Состояние фар
  /// </summary>
  [Caption("LPRSearchRuleView_VehicleHeadlights")]
  class VehicleHeadlightsPropertyView : ArchiveSearchPropertyView<VehicleHeadlightsParameter>
  {
    readonly ComboBox _headlights = new ComboBox();

    public VehicleHeadlightsPropertyView()
    {
      var layout = new BoxLayout { Items = { new Label { Text = StringResources.LPRSearchRuleView_VehicleHeadlights } } };

      _headlights.ReadOnly = true;
      _headlights.NeedSelection = true;
      _headlights.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 2);
      _headlights.TextChanged += (o, e) => RefillData();
      // Builds one item per EHeadlightsStatus member with its localized text, in Enum.GetValues
      // order, which sorts by underlying value.
      _headlights.CreateItems(Enum.GetValues(typeof(Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResult.Types.EHeadlightsStatus)).Cast<Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResult.Types.EHeadlightsStatus>().Select(i => new ItemDescription(i.ToLocalizedString(), i)));

      layout.Items.Add(_headlights);
      Layout = layout;
    }

    protected override void OnBeforeRemoved(bool byRemoveButton)
    {
      base.OnBeforeRemoved(byRemoveButton);
      // The filter is reset to -1 only on removal through the remove button.
      if (byRemoveButton)
        Source.Filter.VehicleHeadlights = -1;
    }

    protected override Task FillControls()
    {
      // The int-to-enum cast accepts values outside the defined members, so the selection can be
      // given a status that no item carries.
      _headlights.SelectedData = (Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResult.Types.EHeadlightsStatus) Parameter.VehicleHeadlights;
      Source.Filter.VehicleHeadlights = Parameter.VehicleHeadlights;
      return Task.CompletedTask;
    }

    protected override void FillData()
    {
      // SelectedData must be a boxed EHeadlightsStatus, because a null or other-typed value makes
      // the unboxing cast throw. A member with underlying value 0 writes 0 into both places.
      Source.Filter.VehicleHeadlights = Parameter.VehicleHeadlights =
        (int)(Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResult.Types.EHeadlightsStatus)_headlights.SelectedData;
    }
  }
}
