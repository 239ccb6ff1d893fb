/*
 * Edits journal storage settings: a retention depth for the system journal, one for metadata, a
 * cleanup period, and a network path with a username and password for metadata. The constructor
 * builds the controls from the designer part, attaches one shared Validating handler to all three
 * numeric fields, then applies localized texts and the common appearance. SetBindings and
 * ClearBindings override the base editor's hooks to attach and detach the six input controls to
 * the DataSource properties named by the constants. The Validating handler makes sure a typed
 * number reaches Value when a numeric field is left.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
	public sealed partial class JournalSettingsEditor : BaseGeneralSettingsEditor
	{
		/// <summary>
		/// Property names on DataSource; each must match a property there, or the binding for its
		/// control cannot resolve.
		/// </summary>
		private const string BIND_PROPERTY_SYSTEM_JOURNAL_RETENTION_PERIOD_DAYS = "SystemJournalRetentionPeriodDays";
		private const string BIND_PROPERTY_VMDA_METADATA_RETENTION_PERIOD_DAYS = "VmdaMetadataRetentionPeriodDays";
		private const string BIND_PROPERTY_CLEANUP_PERIOD = "CleanupPeriod";
		private const string BIND_PROPERTY_VMDA_METADATA_PATH = "VmdaMetadataPath";
		private const string BIND_PROPERTY_VMDA_PATH_USERNAME = "VmdaMetadataPathUsername";
		private const string BIND_PROPERTY_VMDA_PATH_PASSWORD = "VmdaMetadataPathPassword";

		public JournalSettingsEditor()
		{
			InitializeComponent();
			// Returns after building the controls, so no handlers, texts or appearance are applied
			// in design mode.
			if (this.DesignMode)
			{
				return;
			}
			// Gives the editor and its substrate panel the size the panel had after
			// InitializeComponent built its rows.
			Size size = new Size(_substratePanel.Width, _substratePanel.Height);
			_substratePanel.Size = size;
			this.Size = size;
			_vmdaMetadataCaptionLabel.Visible = _vmdaMetadataSettingsPanel.Visible = true;
			_depthOfStoringSystemJournalNumeric.Validating += numeric_Validating;
			_depthOfStoringVmdaMetadataNumeric.Validating += numeric_Validating;
			_cleanupPeriodNumeric.Validating += numeric_Validating;
			setLocalizedTexts();
			WinFormControlAppearanceSetter.SetAppearance(this);
		}

		protected override void SetBindings()
		{
			// The base bindings are set first; the six control bindings follow.
			base.SetBindings();
			SetBinding(_depthOfStoringSystemJournalNumeric.DataBindings, "Value", DataSource, BIND_PROPERTY_SYSTEM_JOURNAL_RETENTION_PERIOD_DAYS);
			SetBinding(_depthOfStoringVmdaMetadataNumeric.DataBindings, "Value", DataSource, BIND_PROPERTY_VMDA_METADATA_RETENTION_PERIOD_DAYS);
			SetBinding(_cleanupPeriodNumeric.DataBindings, "Value", DataSource, BIND_PROPERTY_CLEANUP_PERIOD);
			SetBinding(_vmdaMetadataPathTextBox.DataBindings, "Text", DataSource, BIND_PROPERTY_VMDA_METADATA_PATH);
			SetBinding(_vmdaMetadataPathUsernameTextBox.DataBindings, "Text", DataSource, BIND_PROPERTY_VMDA_PATH_USERNAME);
			SetBinding(_vmdaMetadataPathPasswordTextBox.DataBindings, "Text", DataSource, BIND_PROPERTY_VMDA_PATH_PASSWORD);
		}

		/// <summary>
		/// Each control's bindings are removed, so a later SetBindings does not add a second
		/// binding for the same property.
		/// </summary>
		protected override void ClearBindings()
		{
			_depthOfStoringSystemJournalNumeric.DataBindings.Clear();
			_depthOfStoringVmdaMetadataNumeric.DataBindings.Clear();
			_cleanupPeriodNumeric.DataBindings.Clear();
			_vmdaMetadataPathTextBox.DataBindings.Clear();
			_vmdaMetadataPathUsernameTextBox.DataBindings.Clear();
			_vmdaMetadataPathPasswordTextBox.DataBindings.Clear();
		}

		/// <summary>
		/// Mono's NumericUpDown takes a one-key edit that follows a value it has just taken (the clamp of 5000 to
		/// 1000, or an earlier edit) for its own text change and leaves it unparsed: the field shows the typed
		/// number while Value, which the binding saves, keeps the old one. The shown number is taken here when the
		/// field is left, within the designer's limits.
		/// </summary>
		private static void numeric_Validating(object sender, CancelEventArgs e)
		{
			var numeric = (NumericUpDown)sender;
			// Non-numeric text fails TryParse and leaves Value untouched; an equal number also
			// skips the update.
			if (decimal.TryParse(numeric.Text, out decimal typed) && typed != numeric.Value)
			{
				// Clamps to the designer's range: the cleanup period is limited to 1..1000, so
				// typed -3 gives Max(1, Min(1000, -3)) = 1.
				numeric.Value = Math.Max(numeric.Minimum, Math.Min(numeric.Maximum, typed));
				// Rewrites the text so the field shows the clamped value, such as 1, rather than
				// the typed -3.
				numeric.Text = numeric.Value.ToString();
			}
		}

		/// <summary>
		/// Replaces the placeholder texts in angle brackets, set by the designer, with resource
		/// strings.
		/// </summary>
		private void setLocalizedTexts()
		{
			AssignText(_systemJournalCaptionLabel, StringResources.JournalSettingsEditor_SystemJournalStoringSettingsGroupBox);
			AssignText(_vmdaMetadataCaptionLabel, StringResources.JournalSettingsEditor_VmdaMetadataStoringSettingsGroupBox);
			AssignText(_depthOfStoringSystemJournalLabel, StringResources.JournalSettingsEditor_DepthOfStoringSystemJournalLabel);
			AssignText(_depthOfStoringVmdaMetadataLabel, StringResources.JournalSettingsEditor_DepthOfStoringVmdaMetadataLabel);
			AssignText(_unitOfStoringSystemJournalLabel, StringResources.JournalSettingsEditor_UnitOfStoringSystemJournalLabel);
			AssignText(_unitOfStoringVmdaMetadataLabel, StringResources.JournalSettingsEditor_UnitOfStoringSystemJournalLabel);
			AssignText(_cleanupPeriodLabel, StringResources.JournalSettingsEditor_CleanupPeriodLabel);
			AssignText(_unitOfCleanupPeriodLabel, StringResources.JournalSettingsEditor_UnitOfCleanupPeriodLabel);
			AssignText(_vmdaMetadataPathLabel, StringResources.JournalSettingsEditor_VmdaMetadataPath);
			AssignText(_vmdaMetadataPathUsernameLabel, StringResources.JournalSettingsEditor_VmdaMetadataPathUsername);
			AssignText(_vmdaMetadataPathPasswordLabel, StringResources.JournalSettingsEditor_VmdaMetadataPathPassword);
		}
	}
}
