/*
 * Lets the user pick one vehicle-detector type from those on the source's cameras, and stores it
 * as Parameter.AccessPoint and Source.Filter.DetectorTypeName. Setting DataSource and each
 * selection change recompute Source.IsValidParams, which is true only while a type name is set.
 * FillControls rebuilds the combo, then setSourceValue copies the selection out. The combo exists
 * only after Create, so the helpers guard against a null _sources.
 */
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Layouts;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("ParameterView_Detector")]
    public class VehicleDetectorParameterPropertyView : ArchiveSearchPropertyView<AccessPointParameter>
    {
        private ComboBox _sources;

        public override object DataSource
        {
            set
            {
                // Setting the same source again does nothing, which skips a needless validity
                // recomputation.
                if (Source == value)
                    return;
                base.DataSource = value;
                updateValidParams();
            }
        }

        /// <summary>
        /// Rebuilds the list, which selects the stored detector type or else the first one. The stored access point then
        /// applies only if no selection survived the rebuild.
        /// </summary>
        protected override async Task FillControls()
        {
            fillComboBoxValues();
            // Both fill paths force IsVehicle to true; nothing here ever sets it false.
            Source.Filter.IsVehicle = true;
            if (_sources.SelectedData == null)
                _sources.SelectedData = _sources.Items.Select(o => o.Data)
                    .FirstOrDefault(o => o as string == Parameter.AccessPoint);
            setSourceValue();
        }

        protected override void FillData()
        {
            // Null when nothing is selected, and unlike setSourceValue this copies the null into
            // the parameter.
            Parameter.AccessPoint = _sources.SelectedData as string;
            Source.Filter.IsVehicle = true;
        }

        protected override void Create()
        {
            base.Create();

            var layout = new TableLayout();
            layout.Add(new Label { Text = CaptionAttribute.GetCaption(GetType()) }, 0, 0);
            _sources = new ComboBox {
                ReadOnly = true,
                NeedSelection = true
            };
            // This handler is detached while fillComboBoxValues rebuilds the items and attached
            // again afterwards.
            _sources.ItemSelected += sources_ItemSelected;
            _sources.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 2);

            layout.Add(_sources, 1, 0);

            Layout = layout;
        }

        private void sources_ItemSelected(object sender, EventArgs e)
        {
            setSourceValue();
        }

        private void fillComboBoxValues()
        {
            // The list can be built only once Create has made the combo and a source is attached.
            if (_sources == null || Source == null)
                return;
            // Detached so the rebuild does not fire setSourceValue partway through; setSourceValue
            // is called once, explicitly, after the rebuild.
            _sources.ItemSelected -= sources_ItemSelected;
            // Collects vehicle detectors across all cameras and keeps one item per Type, ordered
            // by TypeName. Example: detectors of types A, A and B give two items. Each item's data
            // is the Type.
            _sources.CreateItems(Source.Cameras
                .SelectMany(camera => camera.Camera.NblDetectors.Where(d => DetectorExtensions.IsVehicleDetector(d)))
                .Select(detector => (detector.TypeName, detector.Type))
                .DistinctBy(item => item.Type)
                .OrderBy(item => item.TypeName)
                .Select(item => new ItemDescription(item.TypeName, item.Type)));
            // Prefers the item matching the stored access point, then the first item. An empty
            // list leaves nothing selected.
            _sources.Items.Selected = _sources.Items.FirstOrDefault(o => o.Data as string == Parameter.AccessPoint)
                ?? _sources.Items.FirstOrDefault();
            setSourceValue();
            _sources.ItemSelected += sources_ItemSelected;
        }

        private void setSourceValue()
        {
            // Null when nothing is selected or the data is not a string; then parameter, filter
            // and validity are all left unchanged.
            var sourceTypeName = _sources?.SelectedData as string;
            if (sourceTypeName != null)
            {
                Parameter.AccessPoint = sourceTypeName;
                Source.Filter.DetectorTypeName = sourceTypeName;
                updateValidParams();
            }
        }

        private void updateValidParams()
        {
            if (Source == null)
                return;
            // Example: an empty or null DetectorTypeName makes the parameters invalid, and any
            // non-empty name makes them valid.
            Source.IsValidParams = !string.IsNullOrEmpty(Source.Filter.DetectorTypeName);
        }
    }
}
