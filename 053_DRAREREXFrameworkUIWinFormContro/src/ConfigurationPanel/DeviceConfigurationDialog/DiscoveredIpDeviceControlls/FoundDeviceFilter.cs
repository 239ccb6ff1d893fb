using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
    /// <summary>
    /// The strip over the list of found devices (DiscoveredIpDeviceManager): how many were found, the legend of their
    /// support icons, and the template a found device is added from. A CSV file of devices may be dropped on it.
    /// </summary>
    public class FoundDeviceFilter : UserControl, IFoundDeviceFilter
    {
        private readonly Label _titleLabel = new Label { AutoSize = true, Margin = new Padding(3, 6, 12, 0) };
        private readonly Label _fullSupportedLabel = createLegendLabel(StringResources.DeviceConfigurationDialog_FoundDeviceFilter_FullSupported);
        private readonly Label _manualLabel = createLegendLabel(StringResources.DeviceConfigurationDialog_FoundDeviceFilter_ManualSupported);
        private readonly Label _unsupportedLabel = createLegendLabel(StringResources.DeviceConfigurationDialog_FoundDeviceFilter_Unsupported);
        private readonly Label _csvLabel = createLegendLabel(string.Empty);
        private readonly Label _templateLabel = new Label
        {
            AutoSize = true,
            Margin = new Padding(12, 6, 3, 0),
            Text = StringResources.DeviceConfigurationDialog_FoundDeviceFilter_TemplateTitle
        };
        private readonly ComboBox _templatesCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        private IDisposable _templatesSubscription;
        private ReadOnlyObservableCollection<ITemplateItem> _templates;

        public event DataEventHandler<ITemplateItem> TemplateSelected;

        public event DragEventHandler CSVDragDrop;

        public event DragEventHandler CSVDragEnter;

        public FoundDeviceFilter()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoSize = true };
            panel.Controls.AddRange(new Control[]
            {
                _titleLabel, _fullSupportedLabel, _manualLabel, _unsupportedLabel, _csvLabel, _templateLabel, _templatesCombo
            });
            Controls.Add(panel);
            Height = 30;
            AllowDrop = true;
            SetDeviceCount(0);
            ClearTemplates();
            _templatesCombo.SelectedIndexChanged += (sender, e) =>
            {
                var template = _templatesCombo.SelectedItem as TemplateEntry;
                if (template?.Item != null)
                    CallHelper.Call(TemplateSelected, this, template.Item);
            };
        }

        public Image FullSupportedCameraIcon
        {
            get { return _fullSupportedLabel.Image; }
            set { _fullSupportedLabel.Image = value; }
        }

        public Image ManualCameraIcon
        {
            get { return _manualLabel.Image; }
            set { _manualLabel.Image = value; }
        }

        public Image UnsupportedCameraIcon
        {
            get { return _unsupportedLabel.Image; }
            set { _unsupportedLabel.Image = value; }
        }

        public Image CSVFileIcon
        {
            get { return _csvLabel.Image; }
            set { _csvLabel.Image = value; }
        }

        public void SetDeviceCount(int count)
        {
            _titleLabel.Text = string.Format("{0}: {1}", StringResources.DeviceConfigurationDialog_FoundDeviceFilter_Title, count);
        }

        public void SetFocus()
        {
            _templatesCombo.Focus();
        }

        /// <summary>
        /// Selects the template at the index; -1 leaves none selected.
        /// </summary>
        public void SelectItem(int index)
        {
            _templatesCombo.SelectedIndex = index < _templatesCombo.Items.Count ? Math.Max(index, 0) : -1;
        }

        public void SetTemplates(IObservable<ISortedChangeSet<ITemplateItem, string>> templates)
        {
            _templatesSubscription?.Dispose();
            _templatesSubscription = templates.ObserveOnMain().Bind(out _templates).Subscribe(_ => fillTemplates());
        }

        public void ClearTemplates()
        {
            _templatesSubscription?.Dispose();
            _templatesSubscription = null;
            _templates = null;
            fillTemplates();
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            CSVDragEnter?.Invoke(this, e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            CSVDragDrop?.Invoke(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _templatesSubscription?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The first entry stands for no template.
        /// </summary>
        private void fillTemplates()
        {
            _templatesCombo.BeginUpdate();
            _templatesCombo.Items.Clear();
            _templatesCombo.Items.Add(new TemplateEntry(null));
            foreach (var template in _templates ?? Enumerable.Empty<ITemplateItem>())
                _templatesCombo.Items.Add(new TemplateEntry(template));
            _templatesCombo.SelectedIndex = 0;
            _templatesCombo.EndUpdate();
        }

        private static Label createLegendLabel(string text)
        {
            return new Label
            {
                AutoSize = true,
                Margin = new Padding(6, 6, 3, 0),
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleRight,
                Padding = new Padding(18, 0, 0, 0),
                Text = text
            };
        }

        private sealed class TemplateEntry
        {
            public TemplateEntry(ITemplateItem item)
            {
                Item = item;
            }

            public ITemplateItem Item { get; }

            public override string ToString()
            {
                return Item == null
                    ? StringResources.DeviceConfigurationDialog_FoundDeviceFilter_TemplateNotSelected
                    : Item.Camera?.DisplayName;
            }
        }
    }
}
