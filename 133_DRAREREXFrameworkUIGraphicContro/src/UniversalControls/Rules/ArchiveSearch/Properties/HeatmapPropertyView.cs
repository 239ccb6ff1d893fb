/*
 * Binds one checkbox to HeatmapParameter.ShowHeatmap and copies the value to
 * Source.Filter.ShowHeatMap. The controls are built in the Create override. Loading and user
 * changes both end in updateFilter, so the filter follows the parameter.
 */
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using System;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("ParameterView_Heatmap")]
    public class HeatmapPropertyView : ArchiveSearchPropertyView<HeatmapParameter>
    {
        private CheckBox _showHeatmapCheckBox = new CheckBox("Button.CheckBox");

        protected override void Create()
        {
            base.Create();

            var layout = new TableLayout();

            _showHeatmapCheckBox.Text = StringResources.ArchiveFragmentsSearch_ShowHeatMap;
            _showHeatmapCheckBox.CheckedChanged += onValueChanged;
            layout.Add(_showHeatmapCheckBox, 0, 0);

            Layout = layout;
        }

        protected override async Task FillControls()
        {
            _showHeatmapCheckBox.IsChecked = Parameter.ShowHeatmap;
            // Pushes the loaded value to the filter here as well, because setting IsChecked to its
            // current value may not raise CheckedChanged.
            updateFilter();
        }


        private void onValueChanged(object sender, EventArgs e)
        {
            // No FillData override exists, so this handler is the only path from the checkbox to
            // the parameter.
            Parameter.ShowHeatmap = _showHeatmapCheckBox.IsChecked;
            updateFilter();
        }

        private void updateFilter()
        {
            Source.Filter.ShowHeatMap = Parameter.ShowHeatmap;
        }
    }
}
