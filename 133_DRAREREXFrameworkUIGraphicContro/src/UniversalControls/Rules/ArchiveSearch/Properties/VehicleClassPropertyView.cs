/*
 * Lets the user pick one vehicle class from a read-only combo box and stores it as an int in both
 * Parameter.VehicleClass and Source.Filter.VehicleClass. Each combo item carries an EVehicleClass
 * value as its data. FillControls casts the stored int to the enum to select an item, and FillData
 * casts the selected item back to int.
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
  /// Параметр OCR-результата - Категория транспортного средства
  /// </summary>
  [Caption("LPRSearchRuleView_VehicleClass")]
  class VehicleClassPropertyView : ArchiveSearchPropertyView<VehicleClassParameter>
  {
    readonly ComboBox _classes = new ComboBox();

    public VehicleClassPropertyView()
    {
      var layout = new BoxLayout { Items = { new Label { Text = StringResources.LPRSearchRuleView_VehicleClass } } };

      _classes.ReadOnly = true;
      _classes.NeedSelection = true;
      _classes.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 2);
      _classes.TextChanged += (o, e) => RefillData();
      // One item per EVehicleClass member, labelled with its localized text. Items come in
      // Enum.GetValues order, which sorts by underlying value.
      _classes.CreateItems(Enum.GetValues(typeof(Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResult.Types.EVehicleClass)).Cast<Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResult.Types.EVehicleClass>().Select(i => new ItemDescription(i.ToLocalizedString(), i)));

      layout.Items.Add(_classes);
      Layout = layout;
    }

    protected override void OnBeforeRemoved(bool byRemoveButton)
    {
      base.OnBeforeRemoved(byRemoveButton);
      // -1 is written to the filter only when the remove button was used.
      if (byRemoveButton)
        Source.Filter.VehicleClass = -1;
    }
    protected override Task FillControls()
    {
      // C# lets any int convert to the enum, so a stored value naming no member still reaches
      // SelectedData.
      _classes.SelectedData = (Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResult.Types.EVehicleClass) Parameter.VehicleClass;
      Source.Filter.VehicleClass = Parameter.VehicleClass;
      return Task.CompletedTask;
    }

    protected override void FillData()
    {
      // SelectedData must hold a boxed EVehicleClass, because null or another type makes the
      // unboxing cast throw. A member whose underlying value is 2 stores 2 in both the parameter
      // and the filter.
      Source.Filter.VehicleClass = Parameter.VehicleClass =
        (int)(Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResult.Types.EVehicleClass)_classes.SelectedData;
    }
  }
}
