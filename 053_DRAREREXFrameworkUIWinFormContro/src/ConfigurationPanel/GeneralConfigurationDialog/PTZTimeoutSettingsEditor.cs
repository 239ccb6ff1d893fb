/*
 * Edits three settings (PTZ idle time, whether controlling-user info is shown, and joystick
 * sensitivity) through properties that read and write the controls directly. The constructor
 * builds the controls, then sets localized texts, then applies the shared appearance. SetBindings
 * links each setting to the same-named data-source property. It also hooks control change events
 * so that each change raises OnPropertyChanged with that name. ClearBindings undoes both parts,
 * and the base class calls the two as a pair around every data-source change.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.AlertTimeoutDialog;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public sealed partial class PTZTimeoutSettingsEditor : BaseGeneralSettingsEditor
    {
        /// <summary>
        /// Each name serves as the data-source property name and as the name passed to
        /// OnPropertyChanged. The idle-time name also names this editor's own bound property.
        /// </summary>
        private const string BIND_PROPERTY_PTZ_MAX_IDLE_TIME_IN_SECONDS = "PTZMaxIdleTimeInSeconds";
        private const string BIND_PROPERTY_IS_SHOW_CONTROLLING_USER_INFO = "IsShowControllingUserInfo";
        private const string BIND_PROPERTY_JOYSTICK_DEVICE_SENSITIVITY = "JoystickDeviceSensitivity";

        public PTZTimeoutSettingsEditor()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which fills the labels with placeholder texts
            // that these calls overwrite.
            setLocalizedTexts();
            WinFormControlAppearanceSetter.SetAppearance(this);
        }

        public int PTZMaxIdleTimeInSeconds
        {
            get
            {
                return _ptzMaxIdleTimeInSecondsNumeric.Value;
            }
            set
            {
                _ptzMaxIdleTimeInSecondsNumeric.Value = value;
            }
        }

        public bool IsShowControllingUserInfo
        {
            get
            {
                return _isShowControllingUserInfo.Checked;
            }
            set
            {
                _isShowControllingUserInfo.Checked = value;
            }
        }
        public int JoystickDeviceSensitivity
        {
            get
            {
                // NumericUpDown.Value is a decimal, and the cast drops any fraction. The designer
                // limits the range to 1–100, which fits in an int.
                return (int)_joystickDeviceSensitivity.Value;
            }
            set
            {
                // NumericUpDown throws ArgumentOutOfRangeException for values outside its
                // Minimum–Maximum range (1–100 here).
                _joystickDeviceSensitivity.Value = value;
            }
        }

        protected override void SetBindings()
        {
            base.SetBindings();
            // Binds this editor's PTZMaxIdleTimeInSeconds property rather than the picker itself,
            // so values pass through the property wrapper.
            SetBinding(DataBindings, BIND_PROPERTY_PTZ_MAX_IDLE_TIME_IN_SECONDS, DataSource, BIND_PROPERTY_PTZ_MAX_IDLE_TIME_IN_SECONDS);
            SetBinding(_isShowControllingUserInfo.DataBindings, "Checked", DataSource,BIND_PROPERTY_IS_SHOW_CONTROLLING_USER_INFO);
            SetBinding(_joystickDeviceSensitivity.DataBindings, "Value", DataSource, BIND_PROPERTY_JOYSTICK_DEVICE_SENSITIVITY);
            // Adding handlers is not idempotent. Calling SetBindings twice without ClearBindings
            // would raise every notification twice.
            _ptzMaxIdleTimeInSecondsNumeric.ValueChanged += ptzMaxIdleTimeInSecondsNumeric_ValueChanged;
            _isShowControllingUserInfo.CheckedChanged += isShowControllingUserInfo_ValueChanged;
            // Value changes fire once the numeric value commits, so observers see the
            // new value.
            _joystickDeviceSensitivity.ValueChanged += deviceSensitivity_TextChanged;
        }

        protected override void ClearBindings()
        {
            // Detaches the same three handlers that SetBindings attached, so the next SetBindings
            // starts with one subscription each.
            _joystickDeviceSensitivity.ValueChanged -= deviceSensitivity_TextChanged;
            _ptzMaxIdleTimeInSecondsNumeric.ValueChanged -= ptzMaxIdleTimeInSecondsNumeric_ValueChanged;
            _isShowControllingUserInfo.CheckedChanged -= isShowControllingUserInfo_ValueChanged;
            _joystickDeviceSensitivity.DataBindings.Clear();
            _ptzMaxIdleTimeInSecondsNumeric.DataBindings.Clear();
            _isShowControllingUserInfo.DataBindings.Clear();
            // The idle-time binding sits on the editor itself, so it is removed here.
            DataBindings.Clear();
        }

        private void ptzMaxIdleTimeInSecondsNumeric_ValueChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(BIND_PROPERTY_PTZ_MAX_IDLE_TIME_IN_SECONDS);
        }
        private void isShowControllingUserInfo_ValueChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(BIND_PROPERTY_IS_SHOW_CONTROLLING_USER_INFO);
        }

        private void deviceSensitivity_TextChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(BIND_PROPERTY_JOYSTICK_DEVICE_SENSITIVITY);
        }

        private void setLocalizedTexts()
        {
            AssignText(_captionLabel, StringResources.PTZTimeoutSettingsEditor_Caption);
            AssignText(_ptzMaxIdleTimeInSecondsLabel,StringResources.PTZTimeoutSettingsEditor_PTZMaxIdleTimeInSeconds);
            // The seconds unit text reuses the alert-timeout editor's string resource.
            AssignText(_ptzMaxIdleTimeInSecondsUnitLabel, StringResources.AlertTimeoutSettingsEditor_AlertPendingMaxTimeInSecondsUnitLabel);
            AssignText(_isShowControllingUserInfoLabel, StringResources.PTZTimeoutSettingsEditor_IsShowControllingUserInfo);
            AssignText(_deviceSensitivityLabel, StringResources.PTZTimeoutSettingsEditor_PTZDeviceSensitivity);
        }
    }
}
