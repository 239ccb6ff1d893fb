/*
 * Edits the comment text of a CommentParameter and mirrors it into the archive search filter.
 * FillControls copies the parameter into the text box, sets the filter's comment text and switches
 * it to bookmark search on its first initiator. Each text change calls RefillData, and FillData
 * writes the box text back to the parameter and the filter together.
 */
using System.Threading.Tasks;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class BookmarkPropertyView : ArchiveSearch.Properties.ArchiveSearchPropertyView<DRAREREX.System.MomentQuest.Model.Criterion.Parameters.CommentParameter>
    {
        #region Fields

        readonly TextBox text = new TextBox(true, true);

        #endregion

        public BookmarkPropertyView()
        {
            BoxLayout layout = new BoxLayout();

            Label label = new Label(null);
            label.Text = StringResources.ArchiveFragmentsSearch_BookmarksMode_EnterTextMessage;
            layout.Items.Add(label);

            this.text.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 2);
            // Runs on every edit, so the parameter follows the box as the user types.
            this.text.TextChanged += (o, e) => this.RefillData();
            layout.Items.Add(this.text);

            Layout = layout;
        }

        protected override async Task FillControls()
        {
            text.Text = Parameter.Comment;
            Source.Filter.ShowBookmarks = true;
            Source.Filter.CommentText = Parameter.Comment;

            // Guarantees at least one initiator, because index 0 is read next and would throw on
            // an empty list.
            if (Source.Filter.Initiators.Count == 0)
                Source.Filter.Initiators.Add(new SearchFragmentEventFilter.Initiator());

            var initiator = Source.Filter.Initiators[0];
            // Casting int.MaxValue sets every bit except the sign bit, selecting all initiator
            // flags, while the alert flag narrows the search to bookmarks.
            initiator.Initiators = (EventFilter)int.MaxValue;
            initiator.AlertFlagType = EventFilter.Bookmark;
        }

        protected override void FillData()
        {
            // The chained assignment gives the parameter and the filter the same text in one step.
            Source.Filter.CommentText = Parameter.Comment = this.text.Text;
        }
    }
}
