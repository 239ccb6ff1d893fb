/*
 * Edits the logon settings: a logout time, an app lock time (both hours and minutes only) and
 * whether to use the app as the OS shell. SetBindings binds these properties to DataSource and
 * then hooks the pickers' ValueChanged events so edits raise OnPropertyChanged. ClearBindings
 * removes those handlers and clears the bindings. Whether the shell checkbox is enabled, and what
 * warning it shows, depend on UAC state and admin rights; on Unix both are hidden.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
	public sealed partial class LogonEditor : BaseGeneralSettingsEditor
	{
		/// <summary>
		/// Used by the designer layout as the fixed width of the inner panels and the maximum width
		/// of the editor.
		/// </summary>
		private const int LOGON_SETTING_DEFAULT_WIDTH = 700;

		public LogonEditor()
		{
			InitializeComponent();
			setLocalization();
			WinFormControlAppearanceSetter.SetAppearance(this);

			// Runs before any binding sets Checked; SetBindings runs it again because the enabled
			// state depends on the bound value.
			updateUseAsShellWarning();

			subscribeAutoLogonEvents();

			if (PortabilityUtils.IsRunUnderUnix) {
				_useAsShellWarningLabel.Visible = false;
				_useAsShellCheckBox.Visible = false;
			}
		}

		public TimeSpan LogoutTime
		{
			// Drops the date and seconds, so a picker value of 17:45:30 reads as 17:45:00.
			get { return new TimeSpan(_logoutTimePicker.Value.Hour, _logoutTimePicker.Value.Minute, 0); }
			// Days and seconds of the value are ignored, so 1.02:30:15 sets the picker to 02:30
			// today.
			set { _logoutTimePicker.Value = DateTime.Today.AddHours(value.Hours).AddMinutes(value.Minutes); }
		}

		public TimeSpan LockAppTime
		{
			get { return new TimeSpan(_lockAppTimePicker.Value.Hour, _lockAppTimePicker.Value.Minute, 0); }
			set { _lockAppTimePicker.Value = DateTime.Today.AddHours(value.Hours).AddMinutes(value.Minutes); }
		}

		public bool UseAsShell
		{
			get { return _useAsShellCheckBox.Checked; }
			set { _useAsShellCheckBox.Checked = value; }
		}

		protected override void SetBindings()
		{
			base.SetBindings();
			SetBinding(DataBindings, "LogoutTime", DataSource, "LogoutTime");
			SetBinding(DataBindings, "LockAppTime", DataSource, "LockAppTime");

			SetBinding(_useAsShellCheckBox.DataBindings, "Checked", DataSource, "UseAsShell");
			updateUseAsShellWarning();

			// Added here and removed in ClearBindings, so each SetBindings must be paired with
			// ClearBindings or the handlers fire twice.
			_logoutTimePicker.ValueChanged += logoutTimePicker_ValueChanged;
			_lockAppTimePicker.ValueChanged += lockAppTimePicker_ValueChanged;
		}

		protected override void ClearBindings()
		{
			_logoutTimePicker.ValueChanged -= logoutTimePicker_ValueChanged;
			_lockAppTimePicker.ValueChanged -= lockAppTimePicker_ValueChanged;

			_useAsShellCheckBox.DataBindings.Clear();
			DataBindings.Clear();
		}

		private void logoutTimePicker_ValueChanged(object sender, EventArgs e)
		{
			OnPropertyChanged("LogoutTime");
		}

		private void lockAppTimePicker_ValueChanged(object sender, EventArgs e)
		{
			OnPropertyChanged("LockAppTime");
		}

		private void useAsShellCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			OnPropertyChanged("UseAsShell");
		}

		private void updateUseAsShellWarning()
		{
			if (PortabilityUtils.IsRunUnderUnix) return;

			var isUACActive = ShellManager.IsUACActive;
			var isCurrentUserAdmin = ShellManager.IsCurrentUserAdmin;

			// Admin with UAC off is the only case where the checkbox is always enabled and no
			// warning is shown.
			if (isCurrentUserAdmin && !isUACActive) {
				_useAsShellCheckBox.Enabled = true;
				_useAsShellWarningLabel.Visible = false;
				return;
			}

			// Non-admin with UAC on gets both warnings joined by a newline.
			if (isUACActive && !isCurrentUserAdmin) {
				AssignText(_useAsShellWarningLabel, StringResources.UIOptionsEditor_UseOsShellWarning + Environment.NewLine + StringResources.UIOptionsEditor_UseOsShellWarningAdmin);
			}
			else if (isUACActive) {
				AssignText(_useAsShellWarningLabel, StringResources.UIOptionsEditor_UseOsShellWarning);
			}
			else {
				AssignText(_useAsShellWarningLabel, StringResources.UIOptionsEditor_UseOsShellWarningAdmin);
			}
			_useAsShellWarningLabel.Visible = true;

			// In every other case the box stays enabled only if it is already checked and the user
			// is an admin, e.g. a non-admin always sees it disabled.
			_useAsShellCheckBox.Enabled = _useAsShellCheckBox.Checked && isCurrentUserAdmin;
		}

		private void setLocalization()
		{
			AssignText(_shellCaptionLabel, StringResources.UIOptionsEditor_LogonCaption);
			AssignText(_useAsShellCheckBox, StringResources.UIOptionsEditor_UseOsShell);
			// set warning text
			AssignText(_useAsShellWarningLabel, StringResources.UIOptionsEditor_UseOsShellWarning);
			AssignText(_logoutTimeLabel, StringResources.UIOptionsEditor_LogoutTime);
			AssignText(_lockAppTimeLabel, StringResources.UIOptionsEditor_LockAppTime);
			AssignText(_logoutTimeRightLabel, StringResources.UIOptionsEditor_TimeFormat);
			AssignText(_lockAppTimeRightLabel, StringResources.UIOptionsEditor_TimeFormat);
		}

		private void subscribeAutoLogonEvents()
		{
			// Subscribed once here rather than in SetBindings, so this handler stays active
			// whether or not bindings are set.
			_useAsShellCheckBox.CheckedChanged += useAsShellCheckBox_CheckedChanged;
		}
	}
}
