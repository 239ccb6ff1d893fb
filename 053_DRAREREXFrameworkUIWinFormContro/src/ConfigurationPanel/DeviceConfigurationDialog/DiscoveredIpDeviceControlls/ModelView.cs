/*
 * Shows the vendor and model of a bound IDiscoveredIpDeviceData, either as plain labels or as
 * editable combo boxes. Bind and the IsEditable setter run UpdateFields, which calls bindVendor
 * and then bindModel. Each picks combo mode only when the view is editable, the field is not
 * read-only and there is more than one choice. A selection change writes Vendor or Device back and
 * raises DataChanged. The probe button raises AutoDetectRequested, and SetProbeState swaps it for
 * an animated wait image, which a caller advances through ProcessAnimation.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Norvivio.Bl.Config;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using Rx = System.Reactive.Linq;
using System;
using static System.Reactive.Disposables.Disposable;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
    public partial class ModelView : ThemeableUserControl
    {
        public ModelView()
        {
            InitializeComponent();

            _vendorTitle.Text = StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_VendorTitle;
            _modelTitle.Text = StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_Model;

            // When the vendor combo becomes visible, its text selection is collapsed to the start,
            // so its text is not shown highlighted.
            _vendorValues.VisibleChanged += (a, c) => { if (_vendorValues.Visible) { _vendorValues.Select(0, 0); } };
            _vendorValues.KeyPress += vendorValues_KeyPress;
            _modelValues.KeyPress += modelValues_KeyPress;
            _probeButton.Click += (s, e) => this.Call(AutoDetectRequested);
            _probeButton.VisibleChanged += (s, e) => setProbeButtonToolTip();

            applyStyle();
        }

        void applyStyle() =>
            _modelTitle.ForeColor = _vendorValue.ForeColor = _vendorTitle.ForeColor = _modelValue.ForeColor = OemUiTuning.LabelTextColor;

        /// <summary>
        /// Runs on each visibility change because the button may not yet sit inside a dialog when
        /// it is built. The parent chain is walked up to the first IConfigurationDialog. If none is
        /// found, the flag stays false and the next visibility change tries again.
        /// </summary>
        void setProbeButtonToolTip()
        {
            if (_probeButtonToolTipSet)
                return;

            var p = _probeButton.Parent;
            while (p != null && !(p is IConfigurationDialog))
                p = p.Parent;
            var dialog = p as IConfigurationDialog;
            if (dialog != null)
            {
                dialog.ToolTip.SetToolTip(_probeButton, StringResources.ProbeButton_ToolTipText);
                _probeButtonToolTipSet = true;
            }
        }

        public void ProcessAnimation()
        {
            if (_animatedProbeWaitImage.Visible)
            {
                _animatedProbeWaitImage.ProcessAnimation();
            }
        }

        /// <summary>
        /// Typing closes the open drop-down list.
        /// </summary>
        void vendorValues_KeyPress(object o, EventArgs e) =>
            this._vendorValues.DroppedDown = false;

        void modelValues_KeyPress(object o, EventArgs e) =>
            this._modelValues.DroppedDown = false;

        #region Fields
        IDiscoveredIpDeviceData _data;
        bool _isEditable;
        bool _probeButtonToolTipSet;
        #endregion

        #region Events
        public event DataEventHandler<IDiscoveredIpDeviceData> DataChanged;

        public event EventHandler AutoDetectRequested;

        #endregion

        /// <summary>
        /// Skin id handed to the SimpleImageButton created in InitializeComponent.
        /// </summary>
        public const string PROBE_BUTTON_SKIN_ID = "{45B31F0B-F654-4813-86DD-ABABB9637826}";

        #region Methods
        /// <summary>
        /// bindModel also sets the button's visibility from editability, so an UpdateFields call
        /// after this one sets it again.
        /// </summary>
        public void SetProbeState(bool inProgress)
        {
            _animatedProbeWaitImage.Visible = inProgress;
            _probeButton.Visible = !inProgress;
        }
        public bool IsEditable
        {
            get
            {
                return _isEditable;
            }
            set
            {
                // Assigning the current value does nothing; only a real change redraws the fields.
                if (_isEditable != value)
                {
                    _isEditable = value;
                    UpdateFields();
                }
            }
        }

        public void Bind(IDiscoveredIpDeviceData data, bool isEditable = true)
        {
            _data = Guard.ArgumentNotNull(data, "data");
            // Writes the field directly instead of using the IsEditable setter, so UpdateFields
            // runs exactly once below.
            _isEditable = isEditable;
            UpdateFields();
        }

        /// <summary>
        /// The controls keep their content, and UpdateFields returns early until Bind is called
        /// again.
        /// </summary>
        public void ResetView() => _data = null;

        public void UpdateFields()
        {
            if (_data == null)
                return;

            bindVendor();
            bindModel();
        }

        private void bindVendor()
        {
            // Example: an editable view whose vendor is not read-only and has VendorValues ["A",
            // "B"] gets the combo box; with a single vendor it shows the label.
            var isEditable = IsEditable && !_data.IsVendorReadOnly && _data.VendorValues.Count() > 1;
            if (isEditable)
            {
                // The handler is detached while items are refilled and selected, so this refresh
                // neither writes to _data nor raises DataChanged.
                _vendorValues.SelectedIndexChanged -= vendorValues_SelectedIndexChanged;
                _vendorValues.BeginUpdate();
                _vendorValues.Items.Clear();
                _vendorValues.Items.AddRange(_data.VendorValues.Cast<object>().ToArray());
                _vendorValues.EndUpdate();
                // A vendor missing from the list falls back to the first entry; _data.Vendor is
                // left unchanged because the handler is detached.
                _vendorValues.SelectedItem = _data.VendorValues.Contains(_data.Vendor) ? _data.Vendor : _data.VendorValues.FirstOrDefault();
                _vendorValues.SelectedIndexChanged += vendorValues_SelectedIndexChanged;
            }
            else
                _vendorValue.Text = _data.Vendor;

            _vendorValues.Visible = isEditable;
            _vendorValue.Visible = !isEditable;
        }

        private void bindModel()
        {
            var isEditable = IsEditable && !_data.IsModelReadOnly && _data.Devices.Count() > 1;

            if (isEditable)
            {
                _modelValues.SelectedIndexChanged -= modelValues_SelectedIndexChanged;
                _modelValues.BeginUpdate();
                _modelValues.Items.Clear();
                // Each item shows the model text and carries its Device. The selection below is
                // matched by Equals on that Device, and no match leaves nothing selected.
                _modelValues.Items.AddRange(_data.Devices.Select(d => new ComboBoxItem(d.Model, d)).Cast<object>().ToArray());
                _modelValues.EndUpdate();
                var selectedDevice = _data.Devices.Contains(_data.Device) ? _data.Device : _data.Devices.FirstOrDefault();
                _modelValues.SelectedItem = _modelValues.Items.OfType<ComboBoxItem>().FirstOrDefault(i => Equals(i.Value, selectedDevice));
                _modelValues.SelectedIndexChanged += modelValues_SelectedIndexChanged;
            }
            else
                _modelValue.Text = _data.Model;

            _modelValues.AutoExtendDropDownWidth();
            _modelValues.Visible = isEditable;
            _modelValue.Visible = !isEditable;

            _probeButton.Visible = isEditable;
        }

        void modelValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_data != null)
            {
                // A null or non-ComboBoxItem selection sets Device to null.
                _data.Device = (Device)(_modelValues.SelectedItem as ComboBoxItem)?.Value;
                onDataChanged();
            }
        }

        void vendorValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_data != null)
            {
                // Items are the VendorValues entries themselves, so the selection is cast straight
                // back to string.
                _data.Vendor = (string)_vendorValues.SelectedItem;
                onDataChanged();
            }
        }

        void onDataChanged() => 
            this.AsyncCall(DataChanged, _data);
        #endregion

        /// <summary>
        /// Field initializers run before the constructor body, so this exists when
        /// InitializeComponent adds the mouse-wheel subscriptions to it.
        /// </summary>
        private readonly System.Reactive.Disposables.CompositeDisposable _cleanup = new System.Reactive.Disposables.CompositeDisposable();
        /// <summary>
        /// Releases the mouse-wheel subscriptions and the designer components only on explicit
        /// disposal; finalizer calls just reach the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _cleanup.Dispose();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
