/*
 * Edits a vendor text criterion and keeps Parameter.Vendor and Source.Filter.VehicleBrand in step.
 * FillControls pushes the stored value into the text box and the filter. Later text edits run
 * RefillData, and FillData writes the box text to both.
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
  /// Параметр OCR-результата - производитель
  /// </summary>
  [Caption("CameraTableBuilder_Vendor")]
  class VehicleBrandPropertyView : ArchiveSearchPropertyView<VendorParameter>
  {
    readonly TextBox _text = new TextBox(true, true);

    public VehicleBrandPropertyView()
    {
      var layout = new BoxLayout { Items = { new Label { Text = StringResources.CameraTableBuilder_Vendor } } };
      _text.Margin = new Padding(10, 2, 2, 2);
      // Runs RefillData on each text change, keystrokes included.
      _text.TextChanged += (o, e) => RefillData();
      layout.Items.Add(_text);
      Layout = layout;
    }

    protected override void OnBeforeRemoved(bool byRemoveButton)
    {
      base.OnBeforeRemoved(byRemoveButton);
      // Only removal through the remove button clears the brand in the filter; other removals
      // leave it as it was.
      if (byRemoveButton)
        Source.Filter.VehicleBrand = string.Empty;
    }

    protected override Task FillControls()
    {
      _text.Text = Parameter.Vendor;
      Source.Filter.VehicleBrand = Parameter.Vendor;
      return Task.CompletedTask;
    }
    
    protected override void FillData()
    {
      // Chained assignment: the box text goes to Parameter.Vendor, and that same string goes to
      // the filter.
      Source.Filter.VehicleBrand = Parameter.Vendor = _text.Text;
    }
  }
}
