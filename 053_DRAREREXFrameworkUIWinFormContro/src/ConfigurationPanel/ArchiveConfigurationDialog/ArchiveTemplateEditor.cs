/*
 * Edits an archive template by adding a colour picker and local/remote radio buttons to the base
 * editor's general-parameters table, and keeps them in step with DataSource in both directions.
 * SetBindings copies DataSource values into the controls before attaching handlers, and Unbind and
 * the data-source swap hooks detach and reattach them, so loading values never writes them back.
 * Colour changes that come from DataSource update the picker while _suppressEdtitorEvents is set,
 * which stops the picker's handler from echoing them. A colour change from the user also renames
 * the template, but only if its name is still the generated default for the old colour.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

using IArchiveVolume = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog.Older.IArchiveVolume;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public sealed class ArchiveTemplateEditor : BaseCommonArchiveEditor<ICommonArchiveTypeDescriptor>
    {
        /// <summary>
        /// Set only while dataSource_ObjectPropertyChanged pushes a value into the picker, and
        /// reset in its finally block; both editor handlers return at once while it is true.
        /// </summary>
        bool _suppressEdtitorEvents;
        readonly Label _colorLabel = new Label();
        readonly WinFormControls.Pickers.ColorPicker _colorCombobox = new WinFormControls.Pickers.ColorPicker();

        readonly Label _archiveTypeLabel = new Label();
        readonly RadioButton _localArchiveRadioButton = new RadioButton();
        readonly RadioButton _remoteArchiveRadioButton = new RadioButton();

        public ArchiveTemplateEditor(IWinFormsControlsFactory winFormsControlsFactory)
            : base(winFormsControlsFactory)
        {
            // Each Tag holds the EArchiveType its button stands for, so one shared handler can
            // read the chosen type back with a cast.
            _localArchiveRadioButton.Tag = EArchiveType.Local;
            _remoteArchiveRadioButton.Tag = EArchiveType.Remote;
        }

        private void archiveTypeRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_suppressEdtitorEvents)
                return;

            var radioButton = (RadioButton)sender;
            // Switching buttons raises CheckedChanged on both of them; only the newly checked one
            // writes, so ArchiveType is set once per switch.
            if (radioButton.Checked)
            {
                DataSource.ArchiveType = (EArchiveType)radioButton.Tag;
                UpdateNewSmbSettingsEditorVisibility();
                UpdateVolumes();
            }
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            // These assignments run before subscribeToEvents, so they raise no handlers and do not
            // feed back into DataSource.
            _colorCombobox.Value = DataSource.ArchiveColor;
            _localArchiveRadioButton.Checked = (DataSource.ArchiveType == EArchiveType.Local);
            _remoteArchiveRadioButton.Checked = (DataSource.ArchiveType == EArchiveType.Remote);

            subscribeToEvents();
        }

        public override void Unbind()
        {
            // Detach before base.Unbind so the ObjectPropertyChanged handler can still be removed
            // from the current DataSource; the null check in unsubscribeFromEvents covers a source
            // that is already gone.
            unsubscribeFromEvents();

            base.Unbind();
        }

        protected override void Initialize()
        {
            base.Initialize();

            //
            // VolumeListGroupBox
            //
            VolumeListGroupBox.Text = StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_SelectVolumesForArchives;

            //
            // _colorLabel
            //
            _colorLabel.AutoSize = true;
            _colorLabel.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
            _colorLabel.Name = "_colorLabel";
            _colorLabel.Text = StringResources.ArchiveTemplateEditor_ColorLabel;

            //
            // _archiveTypeLabel
            //
            _archiveTypeLabel.AutoSize = true;
            _archiveTypeLabel.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
            _archiveTypeLabel.Name = "_archiveTypeLabel";
            _archiveTypeLabel.Text = StringResources.ArchiveTemplateEditor_ArchiveType;

            //
            // _localArchiveRadioButton
            //
            _localArchiveRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            _localArchiveRadioButton.Size = new System.Drawing.Size(100, 21);
            _localArchiveRadioButton.Name = "_localArchiveRadioButton";
            _localArchiveRadioButton.Text = StringResources.ArchiveTemplateEditor_LocalArchive;

            //
            // _remoteArchiveRadioButton
            //
            _remoteArchiveRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            _remoteArchiveRadioButton.Size = new System.Drawing.Size(100, 21);
            _remoteArchiveRadioButton.Name = "_remoteArchiveRadioButton";
            _remoteArchiveRadioButton.Text = StringResources.ArchiveTemplateEditor_RemoteArchive;

            //
            // _colorCombobox
            //
            _colorCombobox.Name = "_colorCombobox";
            _colorCombobox.Size = new System.Drawing.Size(150, 21);
            _colorCombobox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            _colorCombobox.Appearance = WinFormControls.Pickers.PickerAppearance.ComboBox;

            //
            // GeneralParametersTableLayoutPanel
            //
            GeneralParametersTableLayoutPanel.ColumnCount = 6;

            Control separator;
            GeneralParametersTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 11));
            GeneralParametersTableLayoutPanel.Controls.Add(separator = this.CreateSeparatorControl(), 1, 0);
            GeneralParametersTableLayoutPanel.SetRowSpan(separator, 2);
            GeneralParametersTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            GeneralParametersTableLayoutPanel.Controls.Add(_colorLabel, 2, 0);
            GeneralParametersTableLayoutPanel.Controls.Add(_colorCombobox, 2, 1);
            GeneralParametersTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 11));
            GeneralParametersTableLayoutPanel.Controls.Add(separator = this.CreateSeparatorControl(), 3, 0);
            GeneralParametersTableLayoutPanel.SetRowSpan(separator, 2);
            GeneralParametersTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            GeneralParametersTableLayoutPanel.Controls.Add(_archiveTypeLabel, 4, 0);
            GeneralParametersTableLayoutPanel.Controls.Add(_localArchiveRadioButton, 4, 1);
            GeneralParametersTableLayoutPanel.Controls.Add(_remoteArchiveRadioButton, 5, 1);

            this.MakeTransparent<Label>();
            this.MakeTransparent<RadioButton>();
        }

        protected override void BindArchiveProperties()
        {
            base.BindArchiveProperties();

            // OnPropertyChanged pushes Name into DataSource on every edit of the text box rather
            // than when it is validated.
            this.Bindings.Add(this.NameTextBox.DataBindings.Add("Text", DataSource, "Name", false, DataSourceUpdateMode.OnPropertyChanged));
        }

        protected override void OnDataSourceUpdating()
        {
            base.OnDataSourceUpdating();
            // Handlers come off while the source is being replaced, so control changes during the
            // swap do not write into the old or new object.
            this.unsubscribeFromEvents();
        }

        protected override void OnDataSourceUpdated()
        {
            base.OnDataSourceUpdated();
            subscribeToEvents();
        }

        /// <summary>
        /// Each call adds every handler once more, so calls must alternate with
        /// unsubscribeFromEvents or handlers would run twice.
        /// </summary>
        void subscribeToEvents()
        {
            _colorCombobox.ValueChanged += colorCombobox_ValueChanged;
            _localArchiveRadioButton.CheckedChanged += archiveTypeRadioButton_CheckedChanged;
            _remoteArchiveRadioButton.CheckedChanged += archiveTypeRadioButton_CheckedChanged;

            DataSource.ObjectPropertyChanged += dataSource_ObjectPropertyChanged;
        }

        void unsubscribeFromEvents()
        {
            _colorCombobox.ValueChanged -= colorCombobox_ValueChanged;
            _localArchiveRadioButton.CheckedChanged -= archiveTypeRadioButton_CheckedChanged;
            _remoteArchiveRadioButton.CheckedChanged -= archiveTypeRadioButton_CheckedChanged;

            if (DataSource != null)
                DataSource.ObjectPropertyChanged -= dataSource_ObjectPropertyChanged;
        }

        void dataSource_ObjectPropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
        {
            // The flag is raised before the property-name test and cleared in finally, so an
            // exception from the picker cannot leave the editor's own events muted.
            _suppressEdtitorEvents = true;
            try
            {
                // Only "Color" is handled; every other property name leaves the controls
                // untouched.
                if (e.PropertyName == "Color")
                {
                    _colorCombobox.Value = DataSource.ArchiveColor;
                }
            }
            finally
            {
                _suppressEdtitorEvents = false;
            }
        }

        void colorCombobox_ValueChanged(object sender, EventArgs e)
        {
            if (_suppressEdtitorEvents)
                return;

            // If the name still equals the generated template name for the current colour, it is
            // replaced by the generated name for the picked colour; a name the user typed does not
            // match and is kept. The comparison needs the old ArchiveColor, so it must run before
            // the assignment below overwrites it.
            if (DataSource.ArchiveName == BusinessLayer.NGP.ObjectNamingService.GetArchiveDisplayNameForTemplate(string.Empty, DataSource.ArchiveColor))
                DataSource.ArchiveName = BusinessLayer.NGP.ObjectNamingService.GetArchiveDisplayNameForTemplate(string.Empty, _colorCombobox.Value);

            DataSource.ArchiveColor = _colorCombobox.Value;

            // The caption icon is refreshed only after the new colour is stored in DataSource.
            SetCaptionIcon();
        }
    }
}
