/*
 * Edits a registration-region text criterion and keeps Parameter.State and
 * Source.Filter.VehicleState in step. FillControls loads the stored state into the text box and
 * the filter. Each text change then runs RefillData, and FillData copies the box text to both.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;


namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
  /// <summary>
  /// Параметр OCR-результата - Государственный регистрационный регион транспортного средства
  /// </summary>
  [Caption("LPRSearchRuleView_VehicleState")]
  class VehicleStatePropertyView : ArchiveSearchPropertyView<StateParameter>
  {
    TextBox _text = new TextBox(true, true);

    public VehicleStatePropertyView()
    {
			var layout = new BoxLayout { Items = { new Label { Text = StringResources.LPRSearchRuleView_VehicleState } } };
      _text.Margin = new Padding(10, 2, 2, 2);
      // Triggers RefillData on every text change, typing included.
      _text.TextChanged += (o, e) => RefillData();
      layout.Items.Add(_text);
      Layout = layout;
    }

    protected override void OnBeforeRemoved(bool byRemoveButton)
    {
      base.OnBeforeRemoved(byRemoveButton);
      // The filter's state is emptied only when removal came from the remove button.
      if (byRemoveButton)
        Source.Filter.VehicleState = string.Empty;
    }

    protected override Task FillControls()
    {
      _text.Text = Parameter.State;
      Source.Filter.VehicleState = Parameter.State;
      return Task.CompletedTask;
    }
    
    protected override void FillData()
    {
      // The text goes first to Parameter.State, and that same string then goes to the filter.
      Source.Filter.VehicleState = Parameter.State = _text.Text;
    }
  }
}
