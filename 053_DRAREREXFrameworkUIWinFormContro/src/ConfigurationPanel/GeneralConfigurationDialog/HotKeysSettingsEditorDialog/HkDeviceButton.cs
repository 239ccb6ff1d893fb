/*
 * Shows one hot-key device as a row with its localized name and, if the device allows it, a delete
 * button. The row is visible only when the device is bound. Clicking the name raises SelectedEvent
 * and clicking the delete button raises DeleteDeviceEvent, both with this control, so handlers can
 * reach HkDevice. The owner then calls SetSelect to highlight or clear the row. Once the control
 * is created, outside design mode, the theme manager styles it and reads SkinId.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.HotKeysSettingsEditorDialog
{
    public partial class HkDeviceButton : UserControl, IThemeable
    {
        public event EventHandler SelectedEvent;
        public event EventHandler DeleteDeviceEvent;

        public IHotKeyDevice HkDevice { get; }

        public const string DIALOG_SKIN = "{7613F5A5-1013-4964-93D3-B6D65732B577}";

        private bool _isColorSet = false;
        private Color _defaultPanelColor;

        public HkDeviceButton(IHotKeyDevice hkDevice)
        {
            HkDevice = hkDevice;
            InitializeComponent();
            // A row for an unbound device is still built, only hidden.
            Visible = hkDevice.IsDeviceBinded;
            deleteDeviceButton.Visible = hkDevice.IsDeletable;
            deviceNameLabel.Text = hkDevice.LocalizedName;
            deviceNameLabel.ForeColor = OemUiTuning.LabelTextColor;

            deleteDeviceButton.Click += DeleteDeviceButtonOnClick;
            // A click with any mouse button on the name selects the row.
            deviceNameLabel.MouseClick += DeviceNameLabelOnKeyUp;

            //to show selected
            deviceNameLabel.BackColor = OemUiTuning.LightBlueSteelColor;
        }

        /// <summary>
        /// Sets/Gets the remove image 
        /// </summary>
       [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image RemoveImage
        {
            get { return deleteDeviceButton.Image; }
            set { deleteDeviceButton.Image = value; }
        }

        /// <summary>
        /// Invokes the <see cref="Control.CreateControl"/> method
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Skipped in design mode so the designer never resolves the theme manager.
            if (!DesignMode)
                ServiceLocator.GetInstance<IThemeManager>().Apply(this);
        }

        #region events
        private void DeleteDeviceButtonOnClick(object sender, EventArgs eventArgs)
        {
            DeleteDeviceEvent.Call(this);
        }

        private void DeviceNameLabelOnKeyUp(object sender, MouseEventArgs mouseEventArgs)
        {
            SelectedEvent.Call(this);
        }

        #endregion events

        #region public methods
        /// <summary>
        /// set select
        /// </summary>
        /// <param name="isSelected"></param>
        public void SetSelect(bool isSelected)
        {
            // The panel colour is captured on the first call only, so deselecting always restores
            // the colour the panel had at that moment, including any theme colour already applied.
            if (!_isColorSet)
            {
                _defaultPanelColor = firstLayoutPanel.BackColor;
                _isColorSet = true;

            }

            // Only the panel changes here; the label keeps the colour set in the constructor.
            firstLayoutPanel.BackColor = isSelected ? OemUiTuning.LightBlueSteelColor : _defaultPanelColor;
        }
        #endregion
    
        #region IThemeable members

        /// <summary>
        /// Sets/Gets the id of current skin
        /// </summary>
        [Browsable(false), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SkinId
        {
            get { return DIALOG_SKIN; }
        }

        #endregion
    }
}
