using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    /// <summary>
    /// Titles search: the text to find and whether it is matched in a whole receipt or in single
    /// titles. Only the text is kept in the parameter; the search type goes to the filter.
    /// </summary>
    public class TitlePropertyView : ArchiveSearchPropertyView<TitleParameter>
    {
        private readonly TextBox _text = new TextBox(true, true);
        private readonly ComboBox _searchType = new ComboBox();

        public TitlePropertyView()
        {
            var layout = new BoxLayout();
            layout.Items.Add(new Label { Text = StringResources.ArchiveFragmentsSearch_BookmarksMode_EnterTextMessage });
            _text.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 2);
            _text.TextChanged += (o, e) => RefillData();
            layout.Items.Add(_text);

            layout.Items.Add(new Label { Text = StringResources.TitlePropertyView_SearchTypeText });
            _searchType.ReadOnly = true;
            _searchType.NeedSelection = true;
            _searchType.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 2);
            _searchType.CreateItems(new[] {
                new ItemDescription(StringResources.TitlePropertyView_SearchType_FullReceiptByText, TitleSearchType.FullReceipt),
                new ItemDescription(StringResources.TitlePropertyView_SearchType_SingleTitlesByText, TitleSearchType.SingleTitle),
            });
            _searchType.TextChanged += (o, e) => RefillData();
            layout.Items.Add(_searchType);
            Layout = layout;
        }

        protected override async Task FillControls()
        {
            _text.Text = Parameter.Title;
            _searchType.SelectedData = Source.Filter.TitleSearchType;
            Source.Filter.TitleText = Parameter.Title;
        }

        protected override void FillData()
        {
            Source.Filter.TitleText = Parameter.Title = _text.Text;
            Source.Filter.TitleSearchType = (TitleSearchType)_searchType.SelectedData;
        }
    }
}
