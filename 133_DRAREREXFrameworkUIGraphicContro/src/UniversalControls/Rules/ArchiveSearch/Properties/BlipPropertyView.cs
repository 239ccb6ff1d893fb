/*
 * Edits a text-prompt search criterion made of a free-text query, a similarity threshold and a
 * sort-order toggle, and writes each value to both Parameter and Source.Filter. FillControls
 * copies the stored parameter into the controls and the filter, while FillData and the two change
 * handlers copy control values back. The toggle is inverted: checked means SortBySimilarity is
 * false, so every read or write of IsChecked is negated.
 */
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    public class BlipPropertyView : ArchiveSearchPropertyView<BlipParameter>
    {
        private readonly TextBox _promptTextBox = new TextBox(true, true);
        private readonly SpinEdit _similaritySpin = new SpinEdit(66, false, false);
        private readonly Button _sort = new CheckBox("Button.DetectorsButtons.series_btn");

        public BlipPropertyView()
        {
            var layout = new TableLayout();
            layout.Add(new Label { Text = StringResources.ParameterView_TextQuery }, 0, 0);
            _promptTextBox.Margin = new Padding(10, 2, 2, 2);
            // The prompt box has no handler of its own; each text edit goes through the base
            // class's RefillData.
            _promptTextBox.TextChanged += (o, e) => RefillData();
            layout.Add(_promptTextBox, 0, 1, 4, 1);
            layout.Add(new Label { Text = StringResources.ArchiveFragmentsSearch_Similarity }, 0, 2, Alignment.LEFT);
            layout.Add(new Separator(), 1, 2);
            // The threshold is limited to 1..99, so a stored Similarity outside that range cannot
            // be shown unchanged.
            _similaritySpin.Min = 1;
            _similaritySpin.Max = 99;
            _similaritySpin.ValueChanged += similaritySpin_onValueChanged;
            layout.Add(_similaritySpin, 2, 2);

            _sort.FixedSize = new Size(32, 32);
            _sort.CheckedChanged += sort_CheckedChanged;
            _sort.IsChecked = false;
            // The starting tooltip matches the unchecked state, which sort_CheckedChanged maps to
            // sorting by similarity.
            _sort.ToolTipInfo.Title = StringResources.ArchiveFragmentsSearch_SortBySimilarity;
            _sort.Margin = new Padding(2, 0, 2, 0);
            layout.Add(_sort, 3, 2);
            layout.Padding = new Padding(4, 4, 0, 0);

            Layout = layout;
        }

        protected override async Task FillControls()
        {
            // A chained assignment writes the stored value to the filter and the spin in one step,
            // so the two start equal.
            _similaritySpin.Value = Source.Filter.PromptSimilarity = Parameter.Similarity;
            _promptTextBox.Text = Source.Filter.Prompt = Parameter.Prompt;
            // Negated because a checked toggle stands for time order; SortBySimilarity true leaves
            // the toggle unchecked.
            _sort.IsChecked = !Parameter.SortBySimilarity;
            Source.Filter.PromptSort = Parameter.SortBySimilarity;

        }

        protected override void FillData()
        {
            Parameter.Prompt = Source.Filter.Prompt = _promptTextBox.Text;
            Parameter.Similarity = Source.Filter.PromptSimilarity = _similaritySpin.Value;
            Parameter.SortBySimilarity = Source.Filter.PromptSort = !_sort.IsChecked;
        }

        private void similaritySpin_onValueChanged(object sender, EventArgs e)
        {
            Parameter.Similarity = Source.Filter.PromptSimilarity = _similaritySpin.Value;
        }

        private void sort_CheckedChanged(object sender, EventArgs e)
        {
            // Example: unchecking gives isChecked true, so the tooltip reads sort-by-similarity
            // and PromptSort and SortBySimilarity become true.
            var isChecked = !_sort.IsChecked;
            _sort.ToolTipInfo.Title = isChecked
                ? StringResources.ArchiveFragmentsSearch_SortBySimilarity
                : StringResources.ArchiveFragmentsSearch_SortByTime;

            Source.Filter.PromptSort = Parameter.SortBySimilarity = isChecked;
        }
    }
}
