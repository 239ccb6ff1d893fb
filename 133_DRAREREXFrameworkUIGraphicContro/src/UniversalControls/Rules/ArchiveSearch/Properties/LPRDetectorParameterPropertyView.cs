/*
 * Lets the user pick an LPR detector type for an access-point parameter from the detector types
 * found on the archive source's cameras. The choice is mirrored into the parameter's AccessPoint
 * and the source filter's DetectorTypeName. Every selection path ends in setSourceValue, which
 * also recomputes the source's IsValidParams flag, so the search counts as valid only once a
 * detector type is set. FillControls rebuilds the combo box, falls back to matching the stored
 * access point, and writes the current selection back when the access point is empty.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("ParameterView_Detector")]
    public class LPRDetectorParameterPropertyView : ArchiveSearchPropertyView<DRAREREX.System.MomentQuest.Model.Criterion.Parameters.AccessPointParameter>
    {
        private ComboBox _sources;

        public override object DataSource
        {
            set
            {
                // Assigning the same source again does nothing. Otherwise the base assigns the new
                // source and the validity flag is recomputed against that source's filter.
                if (Source != value)
                {
                    base.DataSource = value;
                    updateValidParams();
                }
            }
        }

        protected override async Task FillControls()
        {
            fillComboBoxValues();

            // Если выбранные значения не установлены по текущей архивной камере, выставим по умолчанию.
            if (_sources.SelectedData == null)
            {
                // This is reached only when fillComboBoxValues chose no item. A stored AccessPoint
                // that is not among the item data leaves the selection null.
                _sources.SelectedData = _sources.Items.Select(o => o.Data).FirstOrDefault(o => (o as string) == Parameter.AccessPoint);
            }

            // Если до этого был не установлен детектор, устанавливаем значение по умолчанию
            if (Parameter.AccessPoint == string.Empty)
            {
                setSourceValue();
            }
        }

        protected override void FillData()
        {
            // Pushes the selected detector type into the parameter and filter, then stores the
            // selected item data as AccessPoint on the next line.
            setSourceValue();
            Parameter.AccessPoint = _sources.SelectedData as string ?? string.Empty;
        }

        protected override void Create()
        {
            base.Create();
            TableLayout layout = new TableLayout();
            layout.Add(new Label(CaptionAttribute.GetCaption(GetType())), 0, 0);
            _sources = new ComboBox() { ReadOnly = true, NeedSelection = true}; 
            _sources.ItemSelected += sources_ItemSelected;           
            _sources.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 2);
            layout.Add(_sources, 1, 0);
            Layout = layout;
        }

        /// <summary>
        /// Выбрали новый элемент в тыпе детектора.
        /// </summary>
        private void sources_ItemSelected(object sender, global::System.EventArgs e)
        {
            setSourceValue();
        }

        /// <summary>
        ///  Заполнения списка значений комбобокса для типа детектора LPR.        
        /// </summary>
        private void fillComboBoxValues()
        {
            if ((_sources == null) || (Source == null))
                return;

            // The handler is detached while the items are rebuilt, so the rebuild and the
            // SelectedData assignment do not reach sources_ItemSelected. setSourceValue is called
            // once explicitly instead.
            _sources.ItemSelected -= sources_ItemSelected;
            // Detector types are collected across all cameras, one entry per Type, with the first
            // detector kept for a duplicate, and sorted by display name. For example, two cameras
            // with the same LPR type yield a single item.
            var lprDetectors = Source.Cameras.SelectMany(camera => camera.Camera.NblDetectors.Where(d => d.IsLPRDetector()))
                       .Select(detector => (detector.TypeName, detector.Type))
                       .DistinctBy(item=>item.Type)
                       .OrderBy(item=>item.TypeName)
                       .Select(item => new ItemDescription(item.TypeName, item.Type))
                       .ToList();

            _sources.CreateItems(lprDetectors);

            // An empty access point selects the first type. Otherwise the item whose data matches
            // the access point is selected, or null when it is no longer offered or the list is
            // empty.
            _sources.SelectedData = String.IsNullOrEmpty(Parameter?.AccessPoint)
                    ? lprDetectors.FirstOrDefault()?.Data
                    : lprDetectors.FirstOrDefault(item => item.Data.ToString() == Parameter.AccessPoint)?.Data;
            
            setSourceValue();
            _sources.ItemSelected += sources_ItemSelected;
        }

        /// <summary>
        ///  Установить источник видео по значению котмобокса.
        /// </summary>
        private void setSourceValue()
        {
            // A null or non-string selection leaves the parameter, the filter and the validity
            // flag untouched.
            if (_sources?.SelectedData is string detectorType)
            {
                Parameter.AccessPoint = detectorType;
                Source.Filter.DetectorTypeName = detectorType;
                updateValidParams();
            }
        }

        private void updateValidParams()
        {
            if (Source == null) return;
            // For example, a null or empty detector type name leaves the search invalid.
            Source.IsValidParams = !string.IsNullOrEmpty(Source.Filter.DetectorTypeName);
        }
    }
}
