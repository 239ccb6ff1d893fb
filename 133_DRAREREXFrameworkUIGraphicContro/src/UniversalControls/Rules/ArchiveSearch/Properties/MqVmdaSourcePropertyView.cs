/*
 * Lets the user choose a VMDA source for the search from the analytics sources of the channel
 * camera. Each combo item holds the pair of source and detector as its data. Choosing an item
 * pushes the source and its detector type name into the search filter. FillData stores the
 * media-archive name of the chosen source in the parameter. FillControls rebuilds the list, which
 * preselects a scene-description source when one exists, then either matches the stored source
 * name or, when the name is empty, applies the current selection to the filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("ParameterView_VmdaSource")]
    public class MqVmdaSourcePropertyView : ArchiveSearchPropertyView<DRAREREX.System.MomentQuest.Model.Criterion.Parameters.VmdaSourceParameter>
    {
        private ComboBox _sources;

        public override object DataSource
        {
            set
            {
                // Only a different source is passed on to the base setter.
                if (Source != value)
                {
                    base.DataSource = value;
                }
            }
        }

        protected override async Task FillControls()
        {
            fillComboBoxValues();

            // Если выбранные значения не установлены по текущей архивной камере, выставим по умолчанию.
            if (_sources.SelectedData == null)
            {
                // Compares the stored name with the Name of each item's source taken as an
                // IMediaArchive, which is the same name FillData stores.
                _sources.SelectedData = _sources.Items
                    .Select(o => o.Data)
                    .FirstOrDefault(o => ((o as Tuple<IVmdaSource, IDetector>).Item1 as IMediaArchive).Name == Parameter.VmdaSourceName);
            }

            // Если до этого был не установлен детектор, устанавливаем значение по умолчанию
            if (Parameter.VmdaSourceName == string.Empty)
            {
                // With no stored name, the current selection is pushed to the filter. The name
                // itself is written only by FillData.
                sources_ItemSelected(null, null);
            }
            else // Если до этого был установлен источник, выбираем его редактор
            {
                // The lookup is repeated so that a stored name takes priority over the
                // scene-description default chosen in fillComboBoxValues. The selection changes
                // only when the match differs, and an unmatched name keeps the current item.
                var source = _sources.Items
                    .Select(o => o.Data)
                    .FirstOrDefault(o => ((o as Tuple<IVmdaSource, IDetector>).Item1 as IMediaArchive).Name == Parameter.VmdaSourceName);

                if (source != null && _sources.SelectedData != source)
                {
                    // Меняем текущий источник
                    _sources.SelectedData = source;
                }
            }
        }

        protected override void FillData()
        {
            // Stores the archive Name of the selected source, the same value compared against in FillControls.
            var selected = _sources.SelectedData as Tuple<IVmdaSource, IDetector>;
            var archive = selected != null ? selected.Item1 as IMediaArchive : null;
            // When no media archive is selected, the combo box text is stored as the name instead.
            Parameter.VmdaSourceName = archive != null ? archive.Name : _sources.Text;
        }

        protected override void Create()
        {
            base.Create();
            TableLayout layout = new TableLayout();
            layout.Add(new Label(CaptionAttribute.GetCaption(GetType())), 0, 0);
            _sources = new ComboBox() { ReadOnly = true, NeedSelection = true};
            _sources.ItemSelected += sources_ItemSelected;
            layout.Add(_sources, 1, 0);
            layout.Padding = LAYOUT_PADDING;
            Layout = layout;
        }

        /// <summary>
        /// Выбрали новый элемент в тыпе детектора.
        /// </summary>
        private void sources_ItemSelected(object sender, global::System.EventArgs e)
        {
            setVmdaSourceValue();
        }

        /// <summary>
        /// Заполнения списка значений комбобокса для типа детектора (испочники ВМДа.
        /// </summary>
        private void fillComboBoxValues()
        {
            if ((_sources == null) || (Source == null))
                return;

            // Detaching the handler keeps the rebuild and the default selection from triggering
            // sources_ItemSelected; the filter is updated once below.
            _sources.ItemSelected -= sources_ItemSelected;
            _sources.Items.Clear();

            var items = new List<ItemDescription>();

            // Список доступных источников ВМДА и соответствующих им анализаторов.
            object selectedItem = null;
            // A null result leaves the list empty, so nothing is selected and the filter is not
            // updated.
            var vmdaSources = Source.Channel.Camera.GetVmdaSourcesForAnalytics();
            if (vmdaSources != null)
            {
                foreach (var vmdaSource in vmdaSources)
                {                    
                    // The display text is the detector's display name from the channel naming
                    // service, and the whole pair is the item data.
                    items.Add(new ItemDescription(Source.Channel.NamingService.GetDisplayName(vmdaSource.Item2), vmdaSource));

                    // When several scene-description detectors are present, the last one becomes
                    // the default.
                    if ((DetectorTypes)vmdaSource.Item2.TypeName == DetectorTypes.SceneDescription)
                    {
                        selectedItem = vmdaSource;
                    }
                }
            }

            _sources.CreateItems(items);
            if (selectedItem != null)
            {
                _sources.SelectedData = selectedItem;
            }
            
            // Applies the default, or whatever the rebuilt list has selected, to the filter once
            // while the handler is detached.
            setVmdaSourceValue();
            _sources.ItemSelected += sources_ItemSelected;
        }

        /// <summary>
        /// Установить источник видео по значению котмобокса.
        /// </summary>
        private void setVmdaSourceValue()
        {
            if (Source != null)
            {
                // A null selection, or one that is not a source–detector pair, leaves the filter
                // as it was.
                var vmdaSource = _sources.SelectedData as Tuple<IVmdaSource, IDetector>;
                if (vmdaSource != null)
                {
                    Source.Filter.UpdateVmdaSource(vmdaSource.Item1, vmdaSource.Item2.TypeName);
                }
            }
        }
    }
}
