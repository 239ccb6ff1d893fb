/*
 * Edits a registration-country text criterion and keeps Parameter.Country and
 * Source.Filter.VehicleCountry in step. FillControls loads the stored value into the text box and
 * the filter. Each later text change runs RefillData, and FillData copies the box text to both.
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
  /// Параметр OCR-результата - страна регистрации номера
  /// </summary>
  [Caption("LPRSearchRuleView_VehicleCountry")]
  class VehicleCountryPropertyView : ArchiveSearchPropertyView<CountryParameter>
  {
    readonly TextBox _text = new TextBox(true, true);

    public VehicleCountryPropertyView()
    {
      var layout = new BoxLayout { Items = { new Label { Text = StringResources.LPRSearchRuleView_VehicleCountry } } };
      _text.Margin = new Padding(10, 2, 2, 2);
      // Fires on every text change, so RefillData runs per keystroke.
      _text.TextChanged += (o, e) => RefillData();
      layout.Items.Add(_text);
      Layout = layout;
    }

    protected override void OnBeforeRemoved(bool byRemoveButton)
    {
      base.OnBeforeRemoved(byRemoveButton);
      // The filter's country is cleared only for removal by the remove button.
      if (byRemoveButton)
        Source.Filter.VehicleCountry = string.Empty;
    }

    protected override Task FillControls()
    {
      _text.Text = Parameter.Country;
      Source.Filter.VehicleCountry = Parameter.Country;
      return Task.CompletedTask;
    }
    
    protected override void FillData()
    {
      // Right-to-left assignment: the text reaches Parameter.Country first, then the same string
      // reaches the filter.
      Source.Filter.VehicleCountry = Parameter.Country = _text.Text;
    }
  }
}
