/*
 * Lets the user choose Real or Fake face liveliness from a read-only combo and mirrors the choice
 * into Parameter.Liveliness and Source.Filter.FaceLiveliness. FillControls either adopts the
 * combo's current choice or shows the stored one. FillData copies the combo back. Removal through
 * the remove button resets the filter to Unknown.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("LPRSearchRuleView_FaceLiveliness")]
    internal class FaceLivelinessPropertyView : ArchiveSearchPropertyView<FaceLivelinessParameter>
    {
        private readonly ComboBox _liveliness = new ComboBox();

        public FaceLivelinessPropertyView()
        {
            var layout = new BoxLayout();
            layout.Items.Add(new Label { Text = StringResources.LPRSearchRuleView_FaceLiveliness });
            _liveliness.ReadOnly = true;
            _liveliness.NeedSelection = true;
            _liveliness.Margin = new Padding(10, 2, 2, 2);
            // Each change of the shown text calls the base class's RefillData, which keeps the
            // parameter in step with the combo.
            _liveliness.TextChanged += (o, e) => RefillData();
            _liveliness.CreateItems(new[] {
                new ItemDescription(FaceLivelinessType.Real.EnumToLocalizedString(), FaceLivelinessType.Real),
                new ItemDescription(FaceLivelinessType.Fake.EnumToLocalizedString(), FaceLivelinessType.Fake),
            });
            layout.Items.Add(_liveliness);
            Layout = layout;
        }

        protected override void OnBeforeRemoved(bool byRemoveButton)
        {
            base.OnBeforeRemoved(byRemoveButton);
            // Only removal by the button resets the filter; other removals leave FaceLiveliness as
            // it was.
            if (byRemoveButton)
                Source.Filter.FaceLiveliness = FaceLivelinessType.Unknown;
        }

        protected override global::System.Threading.Tasks.Task FillControls()
        {
            // Unknown is not one of the two combo items, so an unset parameter takes whatever the
            // combo currently holds instead of being shown.
            if (Parameter.Liveliness == FaceLivelinessType.Unknown)
                Parameter.Liveliness = (FaceLivelinessType)_liveliness.SelectedData;
            else
                _liveliness.SelectedData = Parameter.Liveliness;
            Source.Filter.FaceLiveliness = Parameter.Liveliness;
            return global::System.Threading.Tasks.Task.CompletedTask;
        }

        protected override void FillData()
        {
            // The cast unboxes SelectedData, so it needs an item to be selected.
            Source.Filter.FaceLiveliness = Parameter.Liveliness = (FaceLivelinessType)_liveliness.SelectedData;
        }
    }
}
