using System.Threading.Tasks;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    /// <summary>
    /// Barcode search: the text typed is kept in the parameter and the search filter alike.
    /// </summary>
    public class BarcodePropertyView : ArchiveSearchPropertyView<BarcodeParameter>
    {
        private readonly TextBox _text = new TextBox(true, true);

        public BarcodePropertyView()
        {
            var layout = new BoxLayout();
            layout.Items.Add(new Label { Text = StringResources.ArchiveFragmentsSearch_Barcode });
            _text.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 2);
            _text.TextChanged += (o, e) => RefillData();
            layout.Items.Add(_text);
            Layout = layout;
        }

        protected override async Task FillControls()
        {
            _text.Text = Parameter.Barcode;
            Source.Filter.BarcodeText = Parameter.Barcode;
        }

        protected override void FillData()
        {
            Source.Filter.BarcodeText = Parameter.Barcode = _text.Text;
        }
    }
}
