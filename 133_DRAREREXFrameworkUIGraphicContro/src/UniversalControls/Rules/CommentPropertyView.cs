/*
 * Edits the comment text for an archive search and mirrors it into the search filter. The
 * constructor stacks a prompt label above one text box, and every text change calls RefillData.
 * FillControls loads the stored comment into the box and the filter, turns on bookmarks and sets
 * up the filter's first initiator entry. FillData writes the box text back out.
 */
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class CommentPropertyView : ArchiveSearchPropertyView<CommentParameter>
    {
        private TextBox _text = new TextBox(true);

        public CommentPropertyView()
        {
            var boxLayout = new BoxLayout();
            Label firstText = new Label();
            firstText.Text = StringResources.ArchiveFragmentsSearch_CommentsMode_EnterTextMessage;
            boxLayout.Items.Add(firstText);
            _text.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 2);
            _text.TextChanged += delegate { RefillData(); };
            boxLayout.Items.Add(_text);
            Layout = boxLayout;
        }

        protected override async Task FillControls()
        {
            _text.Text = Parameter.Comment;
            Source.Filter.ShowBookmarks = true;
            Source.Filter.CommentText = Parameter.Comment;
            // An initiator entry is created only when the list is empty, so index 0 below always
            // exists. An existing first entry is reused and its flags are overwritten.
            if (Source.Filter.Initiators.Count == 0)
                Source.Filter.Initiators.Add(new BusinessLayer.Contracts.SearchFragmentEventFilter.Initiator());
            var initiators = Source.Filter.Initiators[0];
            // Casting int.MaxValue sets all 31 low bits of the flag value.
            initiators.Initiators = (BusinessLayer.Contracts.EventFilter)int.MaxValue;   // Все типы источников событий.
            initiators.AlertFlagType = (BusinessLayer.Contracts.EventFilter)(1 << 8);   // Источник camera.
        }

        protected override void FillData()
        {
            // The chained assignment stores the same text in both the parameter and the filter, so
            // they cannot drift apart.
            Source.Filter.CommentText = Parameter.Comment = _text.Text;
        }
    }
}
