/*
 * Turns a wrapped settings object into an editor for password rules, account lockout, privacy
 * masking, the watermark preset and an allowed IP range list. SetBindings ties the numeric boxes
 * and check boxes straight to the DataSource, and binds the editor's own composite properties
 * (IpFilters, the combo-box enums, ActiveWatermarkPresetId) through DataBindings. Each user change
 * goes through onPropertyChanged, which raises the matching public event and then
 * OnPropertyChanged. Watermark presets arrive separately through RefreshWatermarkPresets; the list
 * is built once per binding cycle and reset by ClearBindings. Panel row heights and the control's
 * total height are recomputed whenever the watermark rows grow or collapse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static Norvivio.Bl.Settings.GDPRSettings.Types;
using Norvivio.Bl.Watermarks;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Utility.Watermarks;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
	using static CallHelper;
	using static CollectionExtensions;
	using static Guard;
	using static GlobalizationUtils;
	using static StringResources;

	public sealed partial class PasswordPolicySettingsEditor : BaseGeneralSettingsEditor
	{
		/// <summary>
		/// Passed to onPropertyChanged after the grid's list changes so that IpFiltersChanged
		/// fires; its text is the same as nameof(IpFilters).
		/// </summary>
		private const string BIND_PROPERTY_IP_FILTERS = "IpFilters";

		private const int CAPTION_LABEL_WIDTH = 600;
		private const int DESCRIPTION_LABEL_WIDTH = 560;
		/// <summary>
		/// With the usual 26-pixel row this gives the preset row 52 pixels, so the not-supported
		/// message can wrap onto a second line.
		/// </summary>
		private const int UNSUPPORTED_MESSAGE_ROW_HEIGHT_MULTIPLIER = 2;
		/// <summary>
		/// Gives the preview row zero height when watermarks are not supported; also used as the
		/// minimum height in updateEditorContentSize.
		/// </summary>
		private const int COLLAPSED_ROW_HEIGHT = 0;
		private const int IP_FILTER_INPUT_HEADER_ROW_HEIGHT = 24;
		/// <summary>
		/// 24 + 26 = 50 pixels: a header row for the input captions plus one input row. The later
		/// declaration of CONFIGURATION_PANEL_ROW_HEIGHT is fine because constants do not depend on
		/// declaration order.
		/// </summary>
		private const int IP_FILTER_INPUT_PANEL_HEIGHT = IP_FILTER_INPUT_HEADER_ROW_HEIGHT + CONFIGURATION_PANEL_ROW_HEIGHT;
		private const int IP_FILTER_GRID_ROW_HEIGHT = 208;
		/// <summary>
		/// 208 + 2 = 210, making the grid panel two pixels taller than its single row.
		/// </summary>
		private const int IP_FILTER_GRID_PANEL_HEIGHT = IP_FILTER_GRID_ROW_HEIGHT + 2;
		private const int CONFIGURATION_PANEL_ROW_HEIGHT = 26;
		/// <summary>
		/// Read once per process from the OEM policy through WhereDefaultValue, with 8 as the
		/// argument; applied as the minimum length only while complexity rules are on.
		/// </summary>
		private static readonly int MIN_PASSWORD_LENGTH = OemPasswordPolicy.MinPasswordLength.WhereDefaultValue(8);

		/// <summary>
		/// Sits between _dataGridView and _ipFilterList, so adds and removals made through it
		/// change the list the grid shows.
		/// </summary>
		readonly BindingSource _allowedDataViewSource;

		/// <summary>
		/// Holds a List even though the field type is read-only; IpFilters replaces it and the
		/// BindingSource edits it in place.
		/// </summary>
		IReadOnlyList<IpAddressRange> _ipFilterList = new List<IpAddressRange>();
		int _settingsContentHeight;
		/// <summary>
		/// Normal height of the watermark preset and preview rows, copied from the caption height
		/// in setupControls.
		/// </summary>
		int _watermarkPresetRowHeight;
		/// <summary>
		/// Cleared by ClearBindings so the next data source rebuilds the preset combo items.
		/// </summary>
		bool _watermarkPresetListInitialized;
		/// <summary>
		/// Items currently in the combo box, as display name / preset id pairs;
		/// setActiveWatermarkPresetId searches this list.
		/// </summary>
		IList<Pair<string, string>> _watermarkPresetItems = new List<Pair<string, string>>();
		/// <summary>
		/// Last preset id chosen by the user or applied from code; the combo handler compares
		/// against it so a selection already known raises no events.
		/// </summary>
		string _activeWatermarkPresetId = string.Empty;

		/// <summary>
		/// setupControls must run after InitializeComponent because it resizes and fills controls
		/// created there. The final size pass runs once the grid has its data source.
		/// </summary>
		public PasswordPolicySettingsEditor()
		{
			InitializeComponent();
			setupControls();

			_allowedDataViewSource = new BindingSource();
			_dataGridView.DataSource = _allowedDataViewSource;

			updateEditorContentSize();
		}

		void setupControls()
		{
			// 26 pixels, or 30 when IsKorean() returns true; this one height is used for captions,
			// description labels and every row of the main table.
			int captionRowHeight = CONFIGURATION_PANEL_ROW_HEIGHT + (IsKorean()
				? 4 : 0);

			_passwordPolicyCaptionLabel.Size = new System.Drawing.Size(CAPTION_LABEL_WIDTH, captionRowHeight);
			_accountPolicyCaptionLabel.Size = new System.Drawing.Size(CAPTION_LABEL_WIDTH, captionRowHeight);
			_privacyMaskingCaptionLabel.Size = new System.Drawing.Size(CAPTION_LABEL_WIDTH, captionRowHeight);
			_watermarkCaptionLabel.Size = new System.Drawing.Size(CAPTION_LABEL_WIDTH, captionRowHeight);
			_ipFilterCaptionLabel.Size = new System.Drawing.Size(CAPTION_LABEL_WIDTH, captionRowHeight);

			_maxPasswordAgeDesciptionLabel.Size = new System.Drawing.Size(DESCRIPTION_LABEL_WIDTH, captionRowHeight);
			_maxFailedLogonAttemptsDesciptionLabel.Size = new System.Drawing.Size(DESCRIPTION_LABEL_WIDTH, captionRowHeight);
			_accountLockoutDurationDesciptionLabel.Size = new System.Drawing.Size(DESCRIPTION_LABEL_WIDTH, captionRowHeight);

			// The styles are rebuilt from RowCount so all 17 rows get captionRowHeight, replacing
			// the fixed 20-pixel styles.
			_tableLayoutPanel.RowStyles.Clear();
			for (int i = 0; i < _tableLayoutPanel.RowCount; i++)
				_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, captionRowHeight));
			_watermarkPresetRowHeight = captionRowHeight;

			// Both input panels are 800 wide; heights come from the constants, 50 for the input
			// panel and 210 for the grid panel.
			_tableLayoutPanel2.Size = new System.Drawing.Size(800, IP_FILTER_INPUT_PANEL_HEIGHT);
			_tableLayoutPanel2.RowStyles[0] = new RowStyle(SizeType.Absolute, IP_FILTER_INPUT_HEADER_ROW_HEIGHT);
			_tableLayoutPanel2.RowStyles[1] = new RowStyle(SizeType.Absolute, CONFIGURATION_PANEL_ROW_HEIGHT);

			_tableLayoutPanel3.Size = new System.Drawing.Size(800, IP_FILTER_GRID_PANEL_HEIGHT);
			_tableLayoutPanel3.RowStyles[0] = new RowStyle(SizeType.Absolute, IP_FILTER_GRID_ROW_HEIGHT);
			_dataGridView.Size = new System.Drawing.Size(798, IP_FILTER_GRID_ROW_HEIGHT);

			// Item order matters: the PasswordMustMeetComplexityRequirements property casts the
			// selected index straight to the enum, so index 0 is the disabled option.
			_passwordComplixityRequirementComboBox.Items.AddRange(new object[]
			{
				StringResources.PasswordPolicyEditor_PasswordMustMeetComplixityRequirementsDisabled,
				StringResources.PasswordPolicyEditor_PasswordAndUserNameMustMeetComplixityRequirements,
				StringResources.PasswordPolicyEditor_PasswordMustMeetComplixityRequirements,
			});
			_passwordComplixityRequirementComboBox.SelectedIndexChanged += passwordComplixityRequirementComboBox_SelectedChanged;

			var systemIntegrityItems = new object[]
			{
				StringResources.SystemIntegrityBlockingPolicy_ShowWarningToAdminOnly,
				StringResources.SystemIntegrityBlockingPolicy_ShowWarningToAllUsers, 
				StringResources.SystemIntegrityBlockingPolicy_BlockNonAdminUsers, 
				StringResources.SystemIntegrityBlockingPolicy_StopNonVitalServices,
			};
			// "".Contains(text) is true only for empty text, so only entries whose text is
			// non-empty are added. SystemIntegrityAccessLevel then converts the selected index to
			// the enum.
			_systemIntegrityBlockingPolicyComboBox.Items.AddRange(
				systemIntegrityItems.Where(obj => !"".Contains(obj.ToString())).ToArray()
				);
			_systemIntegrityBlockingPolicyComboBox.SelectedIndexChanged += systemIntegrityBlockingPolicyComboBox_SelectedChanged;

			// The items are Pair objects; DisplayMember and ValueMember name their First
			// (localized text) and Second (enum value) properties.
			_privacyMaskTypeComboBox.Items.AddRange(_privacyMaskTypeValues.ToArray<object>());
			_privacyMaskTypeComboBox.DisplayMember = "First";
			_privacyMaskTypeComboBox.ValueMember = "Second";
			_privacyMaskTypeComboBox.SelectedIndex = 0;
			_privacyMaskTypeComboBox.SelectedIndexChanged += privacyMaskTypeComboBox_SelectedChanged;

			_removeColumn.HeaderText = StringResources.Global_Delete;
			_columnIpAddress.HeaderText = StringResources.EnterNewHostName_IPLabelText;
			_columnIpAddressMaskLength.HeaderText = StringResources.IpFilter_Prefix;
			_columnIpAddressRange.HeaderText = StringResources.IpFilter_Range;
			_labelIpAddressPrefix.Text = StringResources.IpFilter_Prefix;
			_labelIpAddress.Text = StringResources.EnterNewHostName_IPLabelText;
			_buttonAddIpFilter.Text = StringResources.ListEditor_AddButton;
			_multipleSessionsLabel.Text = StringResources.PasswordPolicyEditor_MultipleSessions;
			_allowRememberMeLabel.Text = StringResources.PasswordPolicyEditor_AllowRememberMe;

			_passwordPolicyCaptionLabel.Text = StringResources.PasswordPolicyEditor_PasswordPolicyCaption;
			_accountPolicyCaptionLabel.Text = StringResources.PasswordPolicyEditor_AccountBlockingPolicyCaption;
			_privacyMaskingCaptionLabel.Text = StringResources.PrivacyMaskingEditor_Caption;
			_watermarkCaptionLabel.Text = StringResources.PasswordPolicyEditor_WatermarkPresetCaption;
			_watermarkPresetLabel.Text = StringResources.PasswordPolicyEditor_WatermarkPresetLabel;
			_watermarkPreviewLabel.Text = StringResources.PasswordPolicyEditor_WatermarkPreviewLabel;
			_watermarkPreviewButton.Text = StringResources.PasswordPolicyEditor_WatermarkPreview;
			_watermarkPresetComboBox.DisplayMember = "First";
			_watermarkPresetComboBox.ValueMember = "Second";
			_ipFilterCaptionLabel.Text = StringResources.PasswordPolicyEditor_IpFiltersCaption;
			_minPaswordLengthLabel.Text = StringResources.PasswordPolicyEditor_MinPaswordLengthLabel;
			_passwordHistoryCountLabel.Text = StringResources.PasswordPolicyEditor_PasswordHistoryCountLabel;
			_maxPasswordAgeLabel.Text = StringResources.PasswordPolicyEditor_MaxPasswordAgeLabel;
			_maxFailedLogonAttemptsLabel.Text = StringResources.PasswordPolicyEditor_MaxFailedLogonAttemptsLabel;
			_accountLockoutDurationLabel.Text = StringResources.PasswordPolicyEditor_AccountLockoutDurationLabel;
			_minPaswordLengthDesciptionLabel.Text = StringResources.PasswordPolicyEditor_MinPaswordLengthDesciptionLabel;
			_passwordComplixityRequirementLabel.Text = StringResources.PasswordPolicyEditor_PasswordComplixityRequirement;
			_systemIntegrityBlockingPolicyLabel.Text = StringResources.SystemIntegrityBlockingPolicy_SystemIntegrityCompromisationReaction;
			_privacyMaskTypeLabel.Text = StringResources.PrivacyMaskingEditor_PrivacyMaskType;
			_passwordHistoryCountDesciptionLabel.Text = StringResources.PasswordPolicyEditor_PasswordHistoryCountDesciptionLabel;
			_maxPasswordAgeDesciptionLabel.Text = StringResources.PasswordPolicyEditor_MaxPasswordAgeDesciptionLabel;
			_maxFailedLogonAttemptsDesciptionLabel.Text = StringResources.PasswordPolicyEditor_MaxFailedLogonAttemptsDesciptionLabel;
			_accountLockoutDurationDesciptionLabel.Text = StringResources.PasswordPolicyEditor_AccountLockoutDurationDesciptionLabel;
			// Unknown leaves the watermark controls visible and sizes their rows normally until
			// real settings arrive.
			updateWatermarkControlsAvailability(WatermarkPresetState.Unknown);

			WinFormControlAppearanceSetter.SetAppearance(this);
		}

		public event EventHandler WatermarkPreviewToggleRequested;
		public event EventHandler WatermarkPresetSelectionChanged;

		public event EventHandler IpFiltersChanged;

		/// <summary>
		/// The getter returns a new array on each read. The setter copies the given sequence into a
		/// new list and swaps it in while binding is suspended; a null value makes ToList throw.
		/// </summary>
		public IpAddressRange[] IpFilters
		{
			get { return _ipFilterList.ToArray(); }
			set
			{
				_allowedDataViewSource.SuspendBinding();
				_ipFilterList = value.ToList();
				_allowedDataViewSource.DataSource = _ipFilterList;
				_allowedDataViewSource.ResumeBinding();
			}
		}

		public event EventHandler PasswordMustMeetComplexityRequirementsChanged;

		/// <summary>
		/// Maps the combo index to the enum in both directions, so the enum order and the item
		/// order in setupControls must match. Setting a value whose number is not a valid index
		/// makes SelectedIndex throw.
		/// </summary>
		public PasswordComplexityRequirements PasswordMustMeetComplexityRequirements
		{
			get
			{
				var selectedItem = Guard.ArgumentNotNull(
					_passwordComplixityRequirementComboBox.SelectedItem,
					nameof(_passwordComplixityRequirementComboBox.SelectedItem)
				);
				return (PasswordComplexityRequirements)_passwordComplixityRequirementComboBox.Items.IndexOf(selectedItem);
			}
			set
			{
				_passwordComplixityRequirementComboBox.SelectedIndex = (int)value;
			}
		}

		public event EventHandler SystemIntegrityAccessLevelChanged;

		/// <summary>
		/// Uses the same index-to-enum mapping as the complexity property, based on the items added
		/// from systemIntegrityItems.
		/// </summary>
		public SystemIntegrityAccessLevel SystemIntegrityAccessLevel
		{
			get
			{
				var selectedItem = Guard.ArgumentNotNull(
					_systemIntegrityBlockingPolicyComboBox.SelectedItem,
					nameof(_systemIntegrityBlockingPolicyComboBox.SelectedItem)
				);
				return (SystemIntegrityAccessLevel)_systemIntegrityBlockingPolicyComboBox.Items.IndexOf(selectedItem);
			}
			set
			{
				_systemIntegrityBlockingPolicyComboBox.SelectedIndex = (int)value;
			}
		}

        /// <summary>
        /// A new array with new Pair objects is built on each read; entries are Blur then Mosaic,
        /// which fixes the combo's item order.
        /// </summary>
        IList<Pair<string, EPrivacyMaskType>> _privacyMaskTypeValues => new[]
        {
              new Pair<string,EPrivacyMaskType>(DRAREREX.Framework.UI.Utility.EnumExtensions.EnumToLocalizedString(EPrivacyMaskType.Blur), EPrivacyMaskType.Blur)
             ,new Pair<string,EPrivacyMaskType>(DRAREREX.Framework.UI.Utility.EnumExtensions.EnumToLocalizedString(EPrivacyMaskType.Mosaic), EPrivacyMaskType.Mosaic)
        };

        public event EventHandler PrivacyMaskTypeChanged;

        public EPrivacyMaskType PrivacyMaskType
        {
            get
            {
                var selectedItem = _privacyMaskTypeComboBox.SelectedItem;
                if (selectedItem == null)
                {
                    // A missing or unexpected selection reads as Blur, the first item,
                    // which setupControls also selects by default.
                    return EPrivacyMaskType.Blur;
                }

                var tSelectedItem = selectedItem as Pair<string, EPrivacyMaskType>;
                return tSelectedItem != null ? tSelectedItem.Second : EPrivacyMaskType.Blur;
            }
            // Looks up the pair for the value in a fresh list, then selects its index only if the
            // combo's items contain it; otherwise the current selection stays.
            set
            {
                var privacyMaskType = _privacyMaskTypeValues.FirstOrDefault(p => p.Second == value);
                if (privacyMaskType != null)
                {
                    var index = _privacyMaskTypeComboBox.Items.IndexOf(privacyMaskType);
                    if (index >= 0)
                    {
                        _privacyMaskTypeComboBox.SelectedIndex = index;
                    }
                }
            }
        }

		public bool ForbidMultipleUserSessions
		{
			get { return _multipleSessionsCheckBox.Checked; }
			set { _multipleSessionsCheckBox.Checked = value; }
		}

		public bool AllowRememberMeFeature
		{
			get { return _allowRememberMeCheckBox.Checked; }
			set { _allowRememberMeCheckBox.Checked = value; }
		}

		/// <summary>
		/// These setters pass the value to NumericUpDown.Value, which throws
		/// ArgumentOutOfRangeException outside Minimum..Maximum; for example 25 for
		/// MinimumPasswordLength exceeds the designer maximum of 20.
		/// </summary>
		public int MaximumPasswordAgeDays
		{
			get { return (int)_maxPasswordAgeNumiric.Value; }
			set { _maxPasswordAgeNumiric.Value = value; }
		}

		public int MinimumPasswordLength
		{
			get { return (int)_minPaswordLengthNumiric.Value; }
			set { _minPaswordLengthNumiric.Value = value; }
		}

		public int PasswordHistoryCount
		{
			get { return (int)_passwordHistoryCountNumiric.Value; }
			set { _passwordHistoryCountNumiric.Value = value; }
		}

		public int MaximumFailedLogonAttempts
		{
			get { return (int)_maxFailedLogonAttemptsNumeric.Value; }
			set { _maxFailedLogonAttemptsNumeric.Value = value; }
		}

		public int AccountLockoutDurationMinutes
		{
			get { return (int)_accountLockoutDurationNumiric.Value; }
			set { _accountLockoutDurationNumiric.Value = value; }
		}

		/// <summary>
		/// The getter reads the live selection and returns an empty string when nothing is
		/// selected. The setter hands the work to AsyncMarshalToUiIfRequired, so the selection may
		/// change after the setter returns.
		/// </summary>
		public string ActiveWatermarkPresetId
		{
			get
			{
				var selection = _watermarkPresetComboBox.SelectedItem as Pair<string, string>;
				return selection != null ? selection.Second : string.Empty;
			}
			set
			{
				AsyncMarshalToUiIfRequired(() => setActiveWatermarkPresetId(value));
			}
		}

		/// <summary>
		/// Does nothing for null settings; otherwise rebuilding the list and toggling controls is
		/// handed to AsyncMarshalToUiIfRequired.
		/// </summary>
		public void RefreshWatermarkPresets(ISecurityPolicySettings settings)
		{
			if (settings == null || _watermarkPresetComboBox == null)
				return;

			AsyncMarshalToUiIfRequired(() => refreshWatermarkPresets(settings));
		}

		/// <summary>
		/// Switches the button caption between the show and hide texts; the editor keeps no preview
		/// state of its own.
		/// </summary>
		public void UpdatePreviewToggleState(bool previewActive)
		{
			AsyncMarshalToUiIfRequired(() =>
			{
				_watermarkPreviewButton.Text = previewActive
					? StringResources.PasswordPolicyEditor_WatermarkPreview_Hide
					: StringResources.PasswordPolicyEditor_WatermarkPreview;
			});
		}

		/// <summary>
		/// Returns null when there is no data source or its wrapped object is not
		/// ISecurityPolicySettings; otherwise asks the helper for the params of the selected preset
		/// id.
		/// </summary>
		public WatermarkRenderParams GetActiveWatermarkRenderParams()
		{
			var settings = DataSource?.WrappedObject as ISecurityPolicySettings;
			return settings == null
				? null
				: WatermarkRenderParamsHelper.TryGetPresetRenderParams(
					settings,
					ActiveWatermarkPresetId);
		}

		/// <summary>
		/// Calls the base first so the new DataSource is in place before the presets are read from
		/// it.
		/// </summary>
		protected override void OnDataSourceUpdated()
		{
			base.OnDataSourceUpdated();
			refreshWatermarkPresetItems();
		}

		/// <summary>
		/// The numeric and check boxes bind directly to DataSource properties of the same names.
		/// The composite properties bind on the editor itself, so their getters and setters do the
		/// index and list conversions.
		/// </summary>
		protected override void SetBindings()
		{
			base.SetBindings();

			SetBinding(_minPaswordLengthNumiric.DataBindings, "Value", DataSource, "MinimumPasswordLength");
			SetBinding(_passwordHistoryCountNumiric.DataBindings, "Value", DataSource, "PasswordHistoryCount");
			SetBinding(_maxPasswordAgeNumiric.DataBindings, "Value", DataSource, "MaximumPasswordAgeDays");
			SetBinding(_maxFailedLogonAttemptsNumeric.DataBindings, "Value", DataSource, "MaximumFailedLogonAttempts");
			SetBinding(_accountLockoutDurationNumiric.DataBindings, "Value", DataSource, "AccountLockoutDurationMinutes");
			SetBinding(_multipleSessionsCheckBox.DataBindings, "Checked", DataSource, "ForbidMultipleUserSessions");
			SetBinding(_allowRememberMeCheckBox.DataBindings, "Checked", DataSource, "AllowRememberMeFeature");

			// A FormatException from the IpFilters binding is caught and ignored, so the bindings
			// after it are still set.
			try
			{
				SetBinding(DataBindings, nameof(IpFilters), DataSource, nameof(IpFilters));
			}
			catch (FormatException)	{ }
			SetBinding(DataBindings, nameof(PasswordMustMeetComplexityRequirements), DataSource, nameof(PasswordMustMeetComplexityRequirements));
			SetBinding(DataBindings, nameof(SystemIntegrityAccessLevel), DataSource, nameof(SystemIntegrityAccessLevel));
            SetBinding(DataBindings, nameof(PrivacyMaskType), DataSource, nameof(PrivacyMaskType));
			SetBinding(DataBindings, nameof(ActiveWatermarkPresetId), DataSource, nameof(ActiveWatermarkPresetId));

			// Run after binding so the enabled state and minimum length match the values just
			// loaded rather than the designer defaults.
			updateEnableOfAccountLockoutDurationNumeric();

			setPasswordMinimumLengthConstraint();

			// Click fires on user clicks, not when binding or ForbidMultipleUserSessions changes
			// Checked, so only a user asking to forbid multiple sessions sees the warning.
			// ClearBindings removes this handler again, keeping one subscription per bind.
			_multipleSessionsCheckBox.Click += multipleSessionsCheckBox_CheckedChanged;
		}

		/// <summary>
		/// The preset handler is detached first so clearing the items raises no selection events,
		/// and it is attached again at the end, leaving one subscription.
		/// </summary>
		protected override void ClearBindings()
		{
			if (_watermarkPresetComboBox != null)
				_watermarkPresetComboBox.SelectedIndexChanged -= watermarkPresetComboBox_SelectedChanged;
			_multipleSessionsCheckBox.Click -= multipleSessionsCheckBox_CheckedChanged;

			DataBindings.Clear();
			_minPaswordLengthNumiric.DataBindings.Clear();
			_passwordHistoryCountNumiric.DataBindings.Clear();
			_maxPasswordAgeNumiric.DataBindings.Clear();
			_maxFailedLogonAttemptsNumeric.DataBindings.Clear();
			_accountLockoutDurationNumiric.DataBindings.Clear();
			_multipleSessionsCheckBox.DataBindings.Clear();
			_allowRememberMeCheckBox.DataBindings.Clear();

			// Lets the next data source load any length, even below MIN_PASSWORD_LENGTH, before
			// SetBindings applies the constraint again.
			_minPaswordLengthNumiric.Minimum = 0;
			// Makes the next refreshWatermarkPresets rebuild the preset list from the new
			// settings.
			_watermarkPresetListInitialized = false;
			if (_watermarkPresetComboBox != null)
			{
				_watermarkPresetComboBox.Items.Clear();
				_watermarkPresetItems = new List<Pair<string, string>>();
				_watermarkPresetComboBox.SelectedIndexChanged += watermarkPresetComboBox_SelectedChanged;
			}
		}

		/// <summary>
		/// Width is fixed at 800; height is the sum of the three stacked panels after each one has
		/// laid out. For example, collapsing the preview row shrinks the main table and so the
		/// whole control.
		/// </summary>
		void updateEditorContentSize()
		{
			const int controlWidth = 800;
			_tableLayoutPanel.Width = controlWidth;
			_tableLayoutPanel2.Width = controlWidth;
			_tableLayoutPanel3.Width = controlWidth;

			_tableLayoutPanel.PerformLayout();
			_tableLayoutPanel2.PerformLayout();
			_tableLayoutPanel3.PerformLayout();
			// PerformLayout above must run first; the AutoSize main table reports its new height
			// only after layout.
			_settingsContentHeight = _tableLayoutPanel.Height + _tableLayoutPanel2.Height + _tableLayoutPanel3.Height;

			// A minimum height of zero lets the control shrink when rows collapse.
			MinimumSize = new System.Drawing.Size(controlWidth, COLLAPSED_ROW_HEIGHT);
			Size = new System.Drawing.Size(controlWidth, _settingsContentHeight);
		}

		/// <summary>
		/// The combo list is built only once per binding cycle, the first time presets are
		/// available. Control visibility is updated on every call, and the selection is synced only
		/// when presets exist.
		/// </summary>
		void refreshWatermarkPresets(ISecurityPolicySettings settings)
		{
			var state = settings != null ? settings.WatermarkPresetState : WatermarkPresetState.Unknown;
			// True only for the Supported state with a non-null, non-empty preset list; Unknown or
			// an empty list leaves the current items in place.
			bool presetsAvailable = state == WatermarkPresetState.Supported && settings.AvailableWatermarkPresets != null && settings.AvailableWatermarkPresets.Count > 0;
			if (presetsAvailable && !_watermarkPresetListInitialized)
			{
				initializeWatermarkPresetList(settings.AvailableWatermarkPresets);
				_watermarkPresetListInitialized = true;
			}

			updateWatermarkControlsAvailability(state);

			if (presetsAvailable)
				syncActiveWatermarkPresetSelection(settings.ActiveWatermarkPresetId);
		}

		/// <summary>
		/// Only NotSupported hides the combo, the preview label and the preview button and shows
		/// the message label; Unknown and Supported both show the normal controls.
		/// </summary>
		void updateWatermarkControlsAvailability(WatermarkPresetState state)
		{
			bool watermarkUnsupported = state == WatermarkPresetState.NotSupported;

			_watermarkPresetComboBox.Visible = !watermarkUnsupported;
			_watermarkPresetComboBox.Enabled = !watermarkUnsupported;
			_watermarkPreviewLabel.Visible = !watermarkUnsupported;
			_watermarkPreviewButton.Visible = !watermarkUnsupported;
			_watermarkPreviewButton.Enabled = !watermarkUnsupported;
			_watermarkPresetUnsupportedLabel.Visible = watermarkUnsupported;
			if (watermarkUnsupported)
			{
				_watermarkPresetUnsupportedLabel.Text = StringResources.ServerFeature_NotSupportedByConnectedServerVersion;
			}

			// The message label shares the combo's cell, row 14, so the preset row is doubled to
			// hold the message and the preview row collapses to zero.
			int watermarkPresetRow = _tableLayoutPanel.GetRow(_watermarkPresetComboBox);
			int watermarkPreviewRow = _tableLayoutPanel.GetRow(_watermarkPreviewButton);
			_tableLayoutPanel.RowStyles[watermarkPresetRow] = new RowStyle(
				SizeType.Absolute,
				watermarkUnsupported ? _watermarkPresetRowHeight * UNSUPPORTED_MESSAGE_ROW_HEIGHT_MULTIPLIER : _watermarkPresetRowHeight);
			_tableLayoutPanel.RowStyles[watermarkPreviewRow] = new RowStyle(
				SizeType.Absolute,
				watermarkUnsupported ? COLLAPSED_ROW_HEIGHT : _watermarkPresetRowHeight);
			updateEditorContentSize();
		}

		/// <summary>
		/// The handler is detached while items are replaced so clearing and refilling the combo
		/// raises no selection events.
		/// </summary>
		void initializeWatermarkPresetList(IReadOnlyList<Norvivio.Bl.Watermarks.WatermarkPreset> presets)
		{
			_watermarkPresetComboBox.SelectedIndexChanged -= watermarkPresetComboBox_SelectedChanged;
			_watermarkPresetComboBox.Items.Clear();
			_watermarkPresetItems = presets
				.Select(p => new Pair<string, string>(p.DisplayName, p.Id))
				.ToList();

			_watermarkPresetItems.ForEach(preset => _watermarkPresetComboBox.Items.Add(preset));
			_watermarkPresetComboBox.SelectedIndexChanged += watermarkPresetComboBox_SelectedChanged;
		}

		/// <summary>
		/// Detaching the handler keeps a selection made from the settings from raising
		/// WatermarkPresetSelectionChanged or a property change.
		/// </summary>
		void syncActiveWatermarkPresetSelection(string activePresetId)
		{
			if (!_watermarkPresetListInitialized)
				return;

			_watermarkPresetComboBox.SelectedIndexChanged -= watermarkPresetComboBox_SelectedChanged;
			setActiveWatermarkPresetId(activePresetId ?? string.Empty);
			_watermarkPresetComboBox.SelectedIndexChanged += watermarkPresetComboBox_SelectedChanged;
		}

		/// <summary>
		/// The cached id is stored before selecting, so if the handler is attached it sees the same
		/// id and returns. An id not in the list leaves the combo's selection as it is, while the
		/// cache still holds the new id.
		/// </summary>
		void setActiveWatermarkPresetId(string value)
		{
			_activeWatermarkPresetId = value ?? string.Empty;
			var selectedItem = _watermarkPresetItems.FirstOrDefault(p => p.Second == _activeWatermarkPresetId);
			if (selectedItem == null)
				return;

			int selectedIndex = _watermarkPresetComboBox.Items.IndexOf(selectedItem);
			if (selectedIndex >= 0)
				_watermarkPresetComboBox.SelectedIndex = selectedIndex;
		}

		void refreshWatermarkPresetItems()
		{
			if (DataSource?.WrappedObject is ISecurityPolicySettings settings)
				RefreshWatermarkPresets(settings);
		}

		void watermarkPreviewButton_Click(object sender, System.EventArgs e)
		{
			CallHelper.Call(this, WatermarkPreviewToggleRequested);
		}

		/// <summary>
		/// An empty id, or the id already cached, raises nothing; a new id updates the cache, sends
		/// a property change, then raises WatermarkPresetSelectionChanged.
		/// </summary>
		void watermarkPresetComboBox_SelectedChanged(object sender, System.EventArgs e)
		{
			string selectedPresetId = getSelectedWatermarkPresetId();
			if (string.IsNullOrEmpty(selectedPresetId) || string.Equals(_activeWatermarkPresetId, selectedPresetId))
				return;

			_activeWatermarkPresetId = selectedPresetId;
			onPropertyChanged(nameof(ActiveWatermarkPresetId));
			CallHelper.Call(this, WatermarkPresetSelectionChanged);
		}

		string getSelectedWatermarkPresetId()
		{
			var selectedItem = _watermarkPresetComboBox.SelectedItem as Pair<string, string>;
			return selectedItem != null ? selectedItem.Second : string.Empty;
		}

		/// <summary>
		/// The minimum-length update is queued through CallHelper.AsyncInvoke instead of running
		/// inside the selection handler.
		/// </summary>
		void passwordComplixityRequirementComboBox_SelectedChanged(object sender, System.EventArgs e)
		{
			onPropertyChanged(nameof(PasswordMustMeetComplexityRequirements));
			CallHelper.AsyncInvoke(setPasswordMinimumLengthConstraint);
		}

		void systemIntegrityBlockingPolicyComboBox_SelectedChanged(object sender, System.EventArgs e)
		{
			onPropertyChanged(nameof(SystemIntegrityAccessLevel));
		}
		
        void privacyMaskTypeComboBox_SelectedChanged(object sender, System.EventArgs e)    
		{
            onPropertyChanged(nameof(this.PrivacyMaskType));        
		}

        /// <summary>
        /// If the user cancels the warning, the box is set back to unchecked.
        /// </summary>
        void multipleSessionsCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_multipleSessionsCheckBox.Checked)
			{
				if (DialogResult.OK != ExtendedMessageBox.ShowWarning(this,
										PasswordPolicyEditor_MultipleSessionsWarning,
										MessageBoxButtons.OKCancel))
					_multipleSessionsCheckBox.Checked = false;
			}
		}

		/// <summary>
		/// Any index above 0, that is any option but the first, counts as complexity on while the
		/// combo is enabled. NumericUpDown raises a value below a new Minimum up to it, so raising
		/// the minimum can change the bound length.
		/// </summary>
		void setPasswordMinimumLengthConstraint()
		{
			bool complexityPasswordRequirementEnabled = _passwordComplixityRequirementComboBox.Enabled && _passwordComplixityRequirementComboBox.SelectedIndex > 0;
			_minPaswordLengthNumiric.Minimum = complexityPasswordRequirementEnabled ? MIN_PASSWORD_LENGTH : 0;
		}

		void maxFailedLogonAttemptsNumericValueChanged(object sender, System.EventArgs e)
		{
			updateEnableOfAccountLockoutDurationNumeric();
		}

		/// <summary>
		/// Zero failed attempts means accounts are never locked, so the lockout duration box is
		/// disabled then.
		/// </summary>
		void updateEnableOfAccountLockoutDurationNumeric()
		{
			_accountLockoutDurationNumiric.Enabled = _maxFailedLogonAttemptsNumeric.Value > 0;
		}

		/// <summary>
		/// Only IpFilters, complexity, system integrity and privacy mask type have their own
		/// events; every name, ActiveWatermarkPresetId included, still reaches OnPropertyChanged.
		/// </summary>
		void onPropertyChanged(string propertyName)
		{
			if (propertyName == BIND_PROPERTY_IP_FILTERS)
				CallHelper.Call(IpFiltersChanged, this);
			else if (propertyName == nameof(PasswordMustMeetComplexityRequirements))
				CallHelper.Call(PasswordMustMeetComplexityRequirementsChanged, this);
			else if (propertyName == nameof(SystemIntegrityAccessLevel))
				CallHelper.Call(SystemIntegrityAccessLevelChanged, this);
			else if (propertyName == nameof(PrivacyMaskType) )
				CallHelper.Call(PrivacyMaskTypeChanged, this);

			OnPropertyChanged(propertyName);
		}

		void ipAddressTextBox_TextChanged(object sender, System.EventArgs e)
		{
			updateAddButtonEnable();
		}

		void ipPrefixNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			updateAddButtonEnable();
		}

		/// <summary>
		/// Parses again on click and silently does nothing if the text no longer parses. After the
		/// add, updateAddButtonEnable disables the button because the new range is now a duplicate.
		/// </summary>
		void buttonAddIpFilter_Click(object sender, System.EventArgs e)
		{
			IpAddressRange range;
			if (!IpAddressRange.TryParse(_ipAddressTextBox.Text, (int)_ipPrefixNumericUpDown.Value, out range))
				return;
			_allowedDataViewSource.Add(range);
			onPropertyChanged(BIND_PROPERTY_IP_FILTERS);
			updateAddButtonEnable();
		}

		/// <summary>
		/// Header clicks give index -1 and are skipped, as are rows past the list's end; only a
		/// click in the delete column removes the row, through the BindingSource so the list
		/// changes too.
		/// </summary>
		void dataGrid_CellMouseClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
		{
			int rows = _ipFilterList.Count;
			BindingSource sourceToUpdate = _allowedDataViewSource;
			string propertyName = BIND_PROPERTY_IP_FILTERS;
			if (e.ColumnIndex >= 0 && e.RowIndex >= 0 && e.RowIndex < rows)
			{
				if (e.ColumnIndex == _removeColumn.Index)
				{
					sourceToUpdate.RemoveAt(e.RowIndex);
					_dataGridView.Refresh();

					onPropertyChanged(propertyName);

					updateAddButtonEnable();
				}
			}
		}

		/// <summary>
		/// The button is enabled only for non-empty text that parses with the current prefix (1 to
		/// 32, default 24) into a range not already in the list by Equals.
		/// </summary>
		void updateAddButtonEnable()
		{
			IpAddressRange range;
			_buttonAddIpFilter.Enabled = !string.IsNullOrEmpty(_ipAddressTextBox.Text) &&
				IpAddressRange.TryParse(_ipAddressTextBox.Text, (int)_ipPrefixNumericUpDown.Value, out range) &&
				_ipFilterList.All(filter => !filter.Equals(range));
		}
	}
}
