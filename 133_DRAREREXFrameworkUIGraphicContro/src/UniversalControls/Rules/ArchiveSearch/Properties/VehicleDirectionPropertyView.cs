/*
 * Lets the user pick a movement direction from a read-only combo box and keeps it as an int in
 * Parameter.Direction and Source.Filter.VehicleDirection. The combo's items carry EDirection
 * values as data. FillControls converts the stored int to EDirection to select an item and mirrors
 * it into the filter. FillData converts the selection back to int for both.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
  /// <summary>
  /// Параметр OCR-результата - Направление движения
  /// </summary>
  [Caption("LPRSearchRuleView_VehicleDirection")]
  class VehicleDirectionPropertyView : ArchiveSearchPropertyView<VehicleDirectionParameter>
  {
    readonly ComboBox _directions = new ComboBox();

    public VehicleDirectionPropertyView()
    {
      var layout = new BoxLayout { Items = { new Label { Text = StringResources.LPRSearchRuleView_VehicleDirection } } };

      _directions.ReadOnly = true;
      _directions.NeedSelection = true;
      _directions.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 2);
      _directions.TextChanged += (o, e) => RefillData();
      // Lists every EDirection member with its localized label, ordered by underlying value as
      // Enum.GetValues returns them.
      _directions.CreateItems(Enum.GetValues(typeof(Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResult.Types.EDirection)).Cast<Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResult.Types.EDirection>().Select(i => new ItemDescription(i.ToLocalizedString(), i)));

      layout.Items.Add(_directions);
      Layout = layout;
    }

    protected override void OnBeforeRemoved(bool byRemoveButton)
    {
      base.OnBeforeRemoved(byRemoveButton);
      // Writes -1 only when the remove button removed the view; otherwise the filter keeps its
      // direction.
      if (byRemoveButton)
        Source.Filter.VehicleDirection = -1;
    }

    protected override Task FillControls()
    {
      // Any int converts to EDirection, including values that name no member.
      _directions.SelectedData = (Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResult.Types.EDirection) Parameter.Direction;
      Source.Filter.VehicleDirection = Parameter.Direction;
      return Task.CompletedTask;
    }

    protected override void FillData()
    {
      // The unboxing cast needs SelectedData to be a boxed EDirection, and null or another type
      // throws. A member with underlying value 1 puts 1 into both the parameter and the filter.
      Source.Filter.VehicleDirection = Parameter.Direction =
        (int)(Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResult.Types.EDirection)_directions.SelectedData;
    }
  }
}
